using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Talvono.ViewModels.Explorer;

namespace Talvono.ViewModels;

/// <summary>
/// Shows a node being edited by its type name: <c>Talvono.ViewModels.Types.StringNode</c> by
/// <c>Talvono.Views.Types.StringNodeEditView</c>; a node without an edit view by its plain view
/// (<c>...Types.ExceptionNodeView</c>), so it shows unchanged.
/// </summary>
public class NodeEditViewLocator : IDataTemplate
{
    public bool Match(object? data) => data is IExplorerItem;

    public Control? Build(object? data)
    {
        if (data is null) return null;
        var name = data.GetType().FullName!.Replace(".ViewModels.", ".Views.");
        var viewType = FindView(name + "EditView") ?? FindView(name + "View");
        return viewType is not null
            ? (Control)Activator.CreateInstance(viewType)!
            : new TextBlock { Text = data.GetType().Name };
    }

    private static Type? FindView(string name)
    {
        var type = typeof(NodeEditViewLocator).Assembly.GetType(name);
        return type is not null && typeof(Control).IsAssignableFrom(type) ? type : null;
    }
}
