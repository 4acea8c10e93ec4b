/*
 * Drives in-place renaming of a folder node. When the text box gets focus, it selects the pending
 * title. Enter commits the edit, and Escape or losing focus while still editing cancels it.
 */
namespace Talvono.Views.Explorer.TestSet;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using ViewModels.Explorer;

public partial class TestSetFolderNodeView : UserControl
{
    public TestSetFolderNodeView()
    {
        InitializeComponent();

        tbEditor.KeyDown += OnEditorKeyDown;
        tbEditor.LostFocus += OnEditorLostFocus;
        // Marks double taps as handled so that enclosing handlers ignore them.
        tbEditor.DoubleTapped += (_, args) => args.Handled = true;
        tbEditor.GotFocus += OnEditorGotFocus;

        tbEditor.PropertyChanged += (sender, arg) =>
        {
            // Focuses the editor when its visibility turns on, so typing starts as soon as it
            // appears.
            if (sender is not TextBox { IsVisible: true } textBox) return;
            if (arg.Property == IsVisibleProperty)
            {
                textBox.Focus();
            }
        };
    }

    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        var box = (TextBox)sender!;
        var folderNode = box.DataContext as FolderNode;
        box.SelectionStart = 0;
        // Selects the whole pending title, so typing replaces it.
        box.SelectionEnd = folderNode!.TempTitle.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            ((sender as TextBox)!.DataContext as FolderNode)!.EndEdit();
        }

        if (e.Key == Key.Escape)
        {
            ((sender as TextBox)!.DataContext as FolderNode)!.CancelEdit();
        }
    }

    private void OnEditorLostFocus(object? sender, RoutedEventArgs e)
    {
        var folderNode = ((sender as TextBox)!.DataContext as FolderNode)!;
        if (folderNode.IsEditing)
        {
            folderNode.CancelEdit();
        }
    }
}
