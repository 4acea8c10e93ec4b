using System.Reflection;

namespace Talvono.ViewModels.Types;

/// <summary>
/// The root of a request tree: the method, with one child per parameter.
/// </summary>
public sealed class MethodInfoNode : TypeBase
{
    public MethodInfoNode(MethodInfo method, object?[]? values)
        : base(method.Name, method.ReturnType, false)
    {
        Method = method;
        var parameters = method.GetParameters();
        for (var i = 0; i < parameters.Length; i++)
        {
            var parameter = parameters[i];
            var value = values is not null && i < values.Length ? values[i] : null;
            var node = NodeFactory.Create(parameter.Name ?? "arg" + i, parameter.ParameterType, value, false);
            node.IsExpanded = i == 0;
            AddItem(node);
        }

        IsExpanded = true;
    }

    public MethodInfo Method { get; }

    /// <summary>
    /// The values of the parameters, in order.
    /// </summary>
    public override object? GetValue() => Nodes.Select(n => n.GetValue()).ToArray();
}
