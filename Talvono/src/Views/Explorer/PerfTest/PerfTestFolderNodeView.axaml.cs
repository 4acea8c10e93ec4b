/*
 * Runs the inline rename box tbEditor for a folder node whose DataContext is a FolderNode. When
 * the box becomes visible it takes focus, and focusing selects all of TempTitle. Enter calls
 * EndEdit, Escape calls CancelEdit, and losing focus cancels only while IsEditing is true.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestFolderNodeView : UserControl
{
    public PerfTestFolderNodeView()
    {
        InitializeComponent();
        tbEditor.KeyDown += OnEditorKeyDown;
        tbEditor.LostFocus += OnEditorLostFocus;
        // Marks double-taps as handled so they do not bubble up to the surrounding node view.
        tbEditor.DoubleTapped += (_, args) => args.Handled = true;
        tbEditor.GotFocus += OnEditorGotFocus;
        tbEditor.PropertyChanged += (sender, arg) =>
        {
            var control = (TextBox)sender!;
            if (arg.Property == IsVisibleProperty)
            {
                // Takes focus only on the change to visible, not when the box is hidden.
                if (control.IsVisible)
                {
                    control.Focus();
                }
            }
        };
    }

    private void OnEditorGotFocus(object? sender, GotFocusEventArgs e)
    {
        var tb = (TextBox)sender!;
        var dataCtx = tb.DataContext as FolderNode;
        tb.SelectionStart = 0;
        // Selects the whole text; for example, a TempTitle of "Docs" gives a selection from 0 to
        // 4.
        tb.SelectionEnd = dataCtx!.TempTitle.Length;
    }

    private void OnEditorKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            var dataCtx = (sender as TextBox)!.DataContext as FolderNode;
            dataCtx!.EndEdit();
        }

        if (e.Key == Key.Escape)
        {
            var dataCtx = (sender as TextBox)!.DataContext as FolderNode;
            dataCtx!.CancelEdit();
        }
    }

    private void OnEditorLostFocus(object? sender, RoutedEventArgs e)
    {
        var dataCtx = (sender as TextBox)!.DataContext as FolderNode;
        if (dataCtx!.IsEditing)
        {
            dataCtx.CancelEdit();
        }
    }
}
