/*
 * Drives inline renaming of a folder node through the tbEditor text box, whose DataContext must be
 * a FolderNode. When the box becomes visible it takes focus, and taking focus selects the whole
 * temporary title. Enter ends the edit, while Escape or losing focus mid-edit cancels it.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestFolderNodeView : UserControl
{
    public FuncTestFolderNodeView()
    {
        InitializeComponent();
        tbEditor.KeyDown += OnEditorKeyDown;
        tbEditor.LostFocus += OnEditorLostFocus;
        tbEditor.DoubleTapped += (_, args) =>
        {
            // Marking the double tap handled stops it from bubbling up to parent controls while
            // the title is being edited.
            args.Handled = true;
        };
        tbEditor.GotFocus += OnEditorGotFocus;
        tbEditor.PropertyChanged += (sender, arg) =>
        {
            var tb = (TextBox)sender!;
            // Focusing here lets editing start without a click, and that focus then runs the
            // select-all in OnEditorGotFocus.
            if (arg.Property == IsVisibleProperty && tb.IsVisible) tb.Focus();
        };
    }

    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        TextBox editor = (TextBox)sender!;
        var folderNode = editor.DataContext as FolderNode;
        editor.SelectionStart = 0;
        // Selecting from 0 to TempTitle.Length means the first keystroke replaces the whole title.
        editor.SelectionEnd = folderNode!.TempTitle.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key is Key.Enter)
        {
            var item = (sender as TextBox)!.DataContext as FolderNode;
            item!.EndEdit();
        }

        if (e.Key is Key.Escape)
        {
            var item = (sender as TextBox)!.DataContext as FolderNode;
            item!.CancelEdit();
        }
    }

    private void OnEditorLostFocus(object? sender, RoutedEventArgs e)
    {
        var item = (sender as TextBox)!.DataContext as FolderNode;
        // Cancels only while still editing, so losing focus after the edit has already ended does
        // nothing.
        if (item!.IsEditing)
            item.CancelEdit();
    }
}
