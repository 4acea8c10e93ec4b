/*
 * Runs inline renaming of a file node's title: showing the editor focuses it, focusing selects the
 * name part, Enter commits, and Escape or leaving the box while editing cancels.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestFileNodeView : UserControl
{
    public FuncTestFileNodeView()
    {
        InitializeComponent();
        this.tbEditor.KeyDown += OnEditorKeyDown;
        this.tbEditor.LostFocus += OnEditorLostFocus;
        // Marking double taps handled keeps them inside the editor so ancestor controls' handlers
        // skip them.
        this.tbEditor.DoubleTapped += (sender, args) => { args.Handled = true; };
        this.tbEditor.GotFocus += OnEditorGotFocus;
        // Focus follows visibility, so showing the editor triggers the GotFocus selection below.
        this.tbEditor.PropertyChanged += (sender, arg) =>
        {
            var textBox = (TextBox)sender;
            if (arg.Property == Visual.IsVisibleProperty)
                if (textBox.IsVisible)
                    textBox.Focus();
        };
    }

    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        var textBox = (TextBox)sender;
        var fileNode = textBox.DataContext as FileNode;
        textBox.SelectionStart = 0;
        // For "report.test.cs" the first dot is at 6, selecting "report"; a leading dot (0) or no
        // dot (-1) selects the whole title.
        var extIndex = fileNode.TempTitle.IndexOf('.');
        textBox.SelectionEnd = extIndex > 0 ? extIndex : fileNode.TempTitle.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            var fileNode = (sender as TextBox).DataContext as FileNode;
            fileNode.EndEdit();
        }

        if (e.Key == Key.Escape)
        {
            var fileNode = (sender as TextBox).DataContext as FileNode;
            fileNode.CancelEdit();
        }
    }

    private void OnEditorLostFocus(object? sender, RoutedEventArgs e)
    {
        var fileNode = (sender as TextBox).DataContext as FileNode;
        // Cancels only while the node reports it is still editing.
        if (fileNode.IsEditing) fileNode.CancelEdit();
    }
}
