using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer;

/// <summary>
/// The cell of a saved request: its name, or the box that renames it (Enter renames, Escape or leaving
/// the box cancels).
/// </summary>
public partial class FileReqNodeView : UserControl
{
    public FileReqNodeView()
    {
        InitializeComponent();

        tbEditor.KeyDown += OnEditorKeyDown;
        tbEditor.LostFocus += OnEditorLostFocus;
        tbEditor.DoubleTapped += (_, args) => args.Handled = true;
        tbEditor.GotFocus += OnEditorGotFocus;
        tbEditor.PropertyChanged += (_, args) =>
        {
            if (args.Property == IsVisibleProperty && tbEditor.IsVisible)
            {
                tbEditor.Focus();
            }
        };
    }

    private FileNode? Node => DataContext as FileNode;

    /// <summary>
    /// Selects the name without its extension.
    /// </summary>
    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        var text = tbEditor.Text ?? "";
        var dot = text.LastIndexOf('.');
        tbEditor.SelectionStart = 0;
        tbEditor.SelectionEnd = dot > 0 ? dot : text.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            Node?.EndEdit();
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            Node?.CancelEdit();
            e.Handled = true;
        }
    }

    private void OnEditorLostFocus(object? sender, RoutedEventArgs e)
    {
        if (Node is { IsEditing: true } node)
        {
            node.CancelEdit();
        }
    }
}
