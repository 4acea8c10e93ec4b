/*
 * Runs the inline rename box of a file node, whose DataContext must be a FileNode. Showing the box
 * focuses it, focusing selects the name's stem, Enter ends the edit through the node, and Escape
 * or losing focus mid-edit cancels it.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetFileNodeView : UserControl
{
    public TestSetFileNodeView()
    {
        InitializeComponent();

        tbEditor.KeyDown += OnEditorKeyDown;
        tbEditor.LostFocus += OnEditorLostFocus;
        // Marking double-taps handled stops them routing past the box.
        tbEditor.DoubleTapped += (sender, args) => { args.Handled = true; };
        tbEditor.GotFocus += OnEditorGotFocus;
        tbEditor.PropertyChanged += (sender, arg) =>
        {
            var textBox = (TextBox)sender!;
            if (arg.Property == IsVisibleProperty)
            {
                if (textBox.IsVisible)
                {
                    // This focus triggers the stem selection in OnEditorGotFocus.
                    textBox.Focus();
                }
            }
        };
    }

    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        var textBox = (TextBox)sender!;
        var fileNode = textBox.DataContext as FileNode;
        textBox.SelectionStart = 0;
        int dotIndex = fileNode!.TempTitle.IndexOf('.');
        // For "report.cs" the dot is at 6, so "report" is selected; a leading dot or no dot
        // selects the whole title.
        textBox.SelectionEnd = dotIndex > 0 ? dotIndex : fileNode.TempTitle.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            var fileNode = (sender as TextBox)!.DataContext as FileNode;
            fileNode!.EndEdit();
        }

        if (e.Key == Key.Escape)
        {
            var fileNode = (sender as TextBox)!.DataContext as FileNode;
            fileNode!.CancelEdit();
        }
    }

    private void OnEditorLostFocus(object? sender, RoutedEventArgs e)
    {
        var fileNode = (sender as TextBox)!.DataContext as FileNode;
        // Focus lost after the edit has ended triggers no cancel.
        if (fileNode!.IsEditing)
        {
            fileNode!.CancelEdit();
        }
    }
}
