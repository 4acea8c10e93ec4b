/*
 * Holds a repeated field's items as child nodes, one per item, made by NodeFactory for the first
 * element type. GetValue rebuilds a list from the children's values, in child order.
 */
using System.Collections;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A list (a protobuf repeated field).
/// </summary>
public sealed class ListNode : CollectionNodeBase
{
    private readonly Type _itemType;

    public ListNode(string title, Type listType, IEnumerable? items)
        : base(title, listType, false)
    {
        _itemType = ValueJson.ElementTypes(listType)[0];
        AddItems(items);
    }

    public override object? GetValue()
    {
        // An interface such as IEnumerable<T> can't be instantiated, so a List<T> of the item type
        // is built for it.
        var type = ValueType.IsInterface ? typeof(List<>).MakeGenericType(_itemType) : ValueType;
        var list = (IList)Activator.CreateInstance(type)!;
        foreach (var node in Nodes) list.Add(node.GetValue());
        return list;
    }

    protected override TypeBase CreateItem(int index, object? value) => NodeFactory.Create(ItemTitle(index), _itemType, value, false);
}
