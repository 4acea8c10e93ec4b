/*
 * Avalonia control that turns key presses in its text box into edits on the bound TimestampNode:
 * Enter calls CommitEdit, Escape calls Reset.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Types;

namespace Talvono.Views.Types;

public partial class TimestampNodeEditView : UserControl
{
    public TimestampNodeEditView()
    {
        InitializeComponent();
        TextBox.KeyDown += OnKeyDown;
    }

    private void OnKeyDown(object? sender, KeyEventArgs e)
    {
        // The cast throws if the DataContext is null or not a TimestampNode.
        var vm = (TimestampNode)DataContext!;
        if (e.Key == Key.Enter)
            vm.CommitEdit();
        if (e.Key == Key.Escape)
            vm.Reset();
    }
}
