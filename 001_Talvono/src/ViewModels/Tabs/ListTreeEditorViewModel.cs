using System.Collections;
using Avalonia.Controls;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Types;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The messages of a stream as a tree: one root per message.
/// </summary>
public sealed class ListTreeEditorViewModel : ListEditorViewModelBase
{
    private readonly ObservableCollection<IExplorerItem> _items = new();

    public ListTreeEditorViewModel(Type itemType) : base(itemType)
    {
        StreamTree = TypeTree.Source(_items);
    }

    public HierarchicalTreeDataGridSource<IExplorerItem> StreamTree { get; }

    public override void Show(object list)
    {
        _items.Clear();
        foreach (var item in (IEnumerable)list) Add(item);
    }

    public override void AddItem() => Add(null);

    public override void RemoveItem()
    {
        if (_items.Count == 0) return;
        var selected = StreamTree.RowSelection?.SelectedItem;
        while (selected is not null && !_items.Contains(selected)) selected = (selected as NodeBase)?.Parent;
        var index = selected is null ? _items.Count - 1 : _items.IndexOf(selected);
        var items = _items.Where((_, i) => i != index).Cast<TypeBase>().Select(n => n.GetValue()).ToArray();
        Show(items);
    }

    protected override IEnumerable ReadItems() => _items.Cast<TypeBase>().Select(n => n.GetValue()).ToArray();

    private void Add(object? item)
    {
        var node = NodeFactory.Create("[" + _items.Count + "]", ItemType, item, false);
        node.IsExpanded = true;
        _items.Add(node);
    }

    public override void Dispose()
    {
        StreamTree.Dispose();
        base.Dispose();
    }
}
