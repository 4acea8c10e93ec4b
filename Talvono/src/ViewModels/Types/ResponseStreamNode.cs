/*
 * Holds a stream's responses as child nodes, each made by NodeFactory for the response type.
 * GetValue rebuilds them as a List<T> of that type, in child order.
 */
using System.Collections;

namespace Talvono.ViewModels.Types;

/// <summary>
/// The responses of a stream, in the order they came.
/// </summary>
public sealed class ResponseStreamNode : CollectionNodeBase
{
    private readonly Type _responseType;

    public ResponseStreamNode(string title, Type responseType, IEnumerable? responses)
        : base(title, typeof(List<>).MakeGenericType(responseType), false)
    {
        _responseType = responseType;
        AddItems(responses);
    }

    public override object? GetValue()
    {
        // ValueType is the concrete List<T> set in the constructor, so it can be created directly.
        var list = (IList)Activator.CreateInstance(ValueType)!;
        foreach (var node in Nodes) list.Add(node.GetValue());
        return list;
    }

    protected override TypeBase CreateItem(int index, object? value) => NodeFactory.Create(ItemTitle(index), _responseType, value, false);
}
