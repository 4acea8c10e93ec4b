/*
 * Edits an array as item nodes of its element type, one child per item, and builds a new array of
 * that element type from the children's current values.
 */
using System.Collections;

namespace Talvono.ViewModels.Types;

/// <summary>
/// An array.
/// </summary>
public sealed class ArrayNode : CollectionNodeBase
{
    private readonly Type _itemType;

    public ArrayNode(string title, Type arrayType, IEnumerable? items, bool isNullable)
        : base(title, arrayType, isNullable)
    {
        _itemType = arrayType.GetElementType()!;
        AddItems(items);
    }

    public override object? GetValue()
    {
        var nodes = Nodes.ToArray();
        // Array.CreateInstance gives an array typed by the element type (e.g. int[] rather than
        // object[]), with one slot per child.
        var array = Array.CreateInstance(_itemType, nodes.Length);
        for (var i = 0; i < nodes.Length; i++) array.SetValue(nodes[i].GetValue(), i);
        return array;
    }

    protected override TypeBase CreateItem(int index, object? value) => NodeFactory.Create(ItemTitle(index), _itemType, value, false);
}
