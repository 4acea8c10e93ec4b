namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A row of a tree: its children and the state the tree views read.
/// </summary>
public interface IExplorerItem
{
    ObservableCollection<IExplorerItem> Items { get; }

    bool IsExpanded { get; set; }

    bool IsSelected => false;

    /// <summary>
    /// Whether a double-click opens the item in a tab.
    /// </summary>
    bool CanOpen => false;

    /// <summary>
    /// Whether the item waits to be moved by a paste.
    /// </summary>
    bool IsCut => false;

    /// <summary>
    /// The first selected item of this item's subtree, this item first.
    /// </summary>
    IExplorerItem? FindSelected() =>
        IsSelected ? this : Items.Select(i => i.FindSelected()).FirstOrDefault(i => i != null);
}
