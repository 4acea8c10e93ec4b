/*
 * Finds the view for a type editor view model by naming convention and builds it through
 * reflection. When no Control type of that name exists in this assembly, it falls back to a text
 * block that names the view model's type.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels;

/// <summary>
/// Shows a value editor by its type name: <c>Talvono.ViewModels.Types.TypeEditors.IntEditorViewModel</c>
/// and <c>...TypeEditors.BoolEditor</c> are shown by <c>Talvono.Views.Types.TypeEditors.IntEditorView</c>
/// and <c>...TypeEditors.BoolEditorView</c>.
/// </summary>
public class TypeEditorLocator : IDataTemplate
{
    public bool Match(object? data) => data is TypeEditorBase;

    public Control? Build(object? data)
    {
        if (data is null) return null;
        var name = data.GetType().FullName!.Replace(".ViewModels.", ".Views.");
        if (name.EndsWith("ViewModel", StringComparison.Ordinal)) name = name[..^"ViewModel".Length];
        // The lookup only searches the assembly that holds this class, so a view defined in
        // another assembly is not found.
        var viewType = typeof(TypeEditorLocator).Assembly.GetType(name + "View");
        return viewType is not null && typeof(Control).IsAssignableFrom(viewType)
            ? (Control)Activator.CreateInstance(viewType)!
            : new TextBlock { Text = "No editor view for " + data.GetType().Name };
    }
}
