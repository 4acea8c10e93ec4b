/*
 * Keeps a stream's messages as a tree, with one node per message in _items, shown through
 * StreamTree. Nodes are named by their position ([0], [1], …). Removing a message therefore
 * rebuilds every node from its value, so the names stay in order. The selection can be any row
 * inside a message, and SelectedIndex walks up from it to that message's node.
 */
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

    /// <summary>
    /// Adds a message with default values at the end and selects it: it is the current one.
    /// </summary>
    public override void AddItem()
    {
        Add(null);
        if (StreamTree.RowSelection is { } selection) selection.SelectedIndex = new IndexPath(_items.Count - 1);
    }

    public override void RemoveItem()
    {
        if (_items.Count == 0) return;
        var index = SelectedIndex;
        if (index < 0) index = _items.Count - 1;
        // The values are taken before Show clears _items. For example, removing [1] of three
        // messages leaves two nodes named [0] and [1].
        var items = _items.Where((_, i) => i != index).Cast<TypeBase>().Select(n => n.GetValue()).ToArray();
        Show(items);
    }

    protected override IEnumerable ReadItems() => _items.Cast<TypeBase>().Select(n => n.GetValue()).ToArray();

    protected override int SelectedIndex
    {
        get
        {
            // A selected field is not in _items itself, so its parents are followed until one is;
            // a row with no such parent gives -1.
            var selected = StreamTree.RowSelection?.SelectedItem;
            while (selected is not null && !_items.Contains(selected)) selected = (selected as NodeBase)?.Parent;
            return selected is null ? -1 : _items.IndexOf(selected);
        }
    }

    public override void Add(object? item)
    {
        // The name uses the count before the node is added, which is the new message's index.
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
