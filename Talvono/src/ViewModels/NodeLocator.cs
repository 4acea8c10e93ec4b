using System.Collections.Concurrent;
using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace Talvono.ViewModels;

/// <summary>
/// Builds the view of a tree node by name: <c>Talvono.ViewModels.X.FooNode</c> is shown by
/// <c>Talvono.Views.X.FooNode</c> + suffix. A node whose type has no such view takes the view of the
/// nearest base type that has one, and a node with none at all an empty control.
/// </summary>
public abstract class NodeLocator : IDataTemplate
{
    private const string ViewModelsNamespace = "Talvono.ViewModels.";
    private const string ViewsNamespace = "Talvono.Views.";

    private static readonly ConcurrentDictionary<(Type, string), Type?> _viewTypes = new();

    private readonly string _suffix;

    protected NodeLocator(string suffix)
    {
        _suffix = suffix;
    }

    public bool Match(object? data) => data is not null;

    public Control? Build(object? param)
    {
        var viewType = param is null ? null : _viewTypes.GetOrAdd((param.GetType(), _suffix), FindViewType);
        return viewType is null ? new Panel() : (Control)Activator.CreateInstance(viewType)!;
    }

    private static Type? FindViewType((Type NodeType, string Suffix) key)
    {
        for (var type = key.NodeType; type != null; type = type.BaseType)
        {
            var name = type.FullName;
            if (name is null || !name.StartsWith(ViewModelsNamespace, StringComparison.Ordinal))
            {
                continue;
            }

            var viewType = typeof(NodeLocator).Assembly.GetType(ViewsNamespace + name[ViewModelsNamespace.Length..] + key.Suffix);
            if (viewType is not null && typeof(Control).IsAssignableFrom(viewType))
            {
                return viewType;
            }
        }

        return null;
    }
}
