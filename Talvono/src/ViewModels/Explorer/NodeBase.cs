namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A node of an explorer tree, with its children and its parent.
/// </summary>
public abstract class NodeBase : ViewModelBase, IExplorerItem
{
    private string _title = "";
    private string _subTitle = "";
    private bool _isExpanded;
    private bool _isSelected;
    private bool _isCut;
    private bool _canOpen;

    public ObservableCollection<IExplorerItem> Items { get; } = [];

    /// <summary>
    /// The node this one was added to with AddItem.
    /// </summary>
    public NodeBase? Parent { get; private set; }

    public virtual string Title
    {
        get => _title;
        set => RaiseAndSetIfChanged(ref _title, value);
    }

    public string SubTitle
    {
        get => _subTitle;
        set => RaiseAndSetIfChanged(ref _subTitle, value);
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => RaiseAndSetIfChanged(ref _isExpanded, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => RaiseAndSetIfChanged(ref _isSelected, value);
    }

    public bool IsCut
    {
        get => _isCut;
        set => RaiseAndSetIfChanged(ref _isCut, value);
    }

    public bool CanOpen
    {
        get => _canOpen;
        protected set => RaiseAndSetIfChanged(ref _canOpen, value);
    }

    public void AddItem(IExplorerItem item)
    {
        if (item is NodeBase node)
        {
            node.Parent = this;
        }

        Items.Add(item);
    }

    public void Clear()
    {
        Items.Clear();
    }

    /// <summary>
    /// Fills the node from what it stands for; the base has nothing to fill.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// The first descendant that matches, depth first.
    /// </summary>
    public IExplorerItem? FindChildNode(Func<IExplorerItem, bool> match)
    {
        foreach (var item in Items)
        {
            if (match(item))
            {
                return item;
            }

            var found = item is NodeBase node
                ? node.FindChildNode(match)
                : null;
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// The nearest ancestor of type T; throws when there is none.
    /// </summary>
    public T FindParentNode<T>() where T : NodeBase
    {
        for (var node = Parent; node != null; node = node.Parent)
        {
            if (node is T found)
            {
                return found;
            }
        }

        throw new InvalidOperationException($"{Title} has no {typeof(T).Name} above it");
    }
}
