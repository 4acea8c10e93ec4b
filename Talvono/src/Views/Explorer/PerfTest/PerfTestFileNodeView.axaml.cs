/*
 * Runs an inline rename box bound to a FileNode: becoming visible focuses it, focus selects the
 * title before its first dot, Enter ends the edit, and Escape or losing focus cancels it.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestFileNodeView : UserControl
{
    public PerfTestFileNodeView()
    {
        InitializeComponent();

        tbEditor.KeyDown += OnEditorKeyDown;
        tbEditor.LostFocus += OnEditorLostFocus;
        // Marking double taps handled stops them routing on past the editor.
        tbEditor.DoubleTapped += (_, args) => { args.Handled = true; };
        tbEditor.GotFocus += OnEditorGotFocus;
        tbEditor.PropertyChanged += (sender, arg) =>
        {
            var txtBox = (TextBox) sender;
            // Each time the box becomes visible it takes focus, which in turn triggers the
            // selection in OnEditorGotFocus.
            if (arg.Property == IsVisibleProperty && txtBox.IsVisible)
            {
                txtBox.Focus();
            }
        };
    }

    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        var editor = (TextBox) sender;
        var fileNode = editor.DataContext as FileNode;
        editor.SelectionStart = 0;
        var dotIndex = fileNode.TempTitle.IndexOf('.');
        // "report.txt" gives dotIndex 6, selecting "report"; ".gitignore" gives 0, so the whole
        // title is selected.
        editor.SelectionEnd = dotIndex > 0 ? dotIndex : fileNode.TempTitle.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            ((sender as TextBox)!.DataContext as FileNode)!
                .EndEdit();
        }

        if (e.Key == Key.Escape)
        {
            ((sender as TextBox)!.DataContext as FileNode)!
                .CancelEdit();
        }
    }

    private void OnEditorLostFocus(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        var fileNode = (sender as TextBox)!.DataContext as FileNode;
        // Losing focus cancels only while the node still reports that it is editing.
        if (fileNode.IsEditing)
        {
            fileNode.CancelEdit();
        }
    }
}
