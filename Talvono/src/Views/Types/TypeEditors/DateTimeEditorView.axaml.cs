/*
 * Code-behind for a date-time editor view: Enter commits the bound editor's edit and Escape resets
 * it.
 */
using Avalonia.Controls;
using Avalonia.Input;

namespace Talvono.Views.Types.TypeEditors;

/// <summary>
/// Interaction logic for DateTimeEditorView.xaml
/// </summary>
public partial class DateTimeEditorView : UserControl
{
    public DateTimeEditorView()
    {
        InitializeComponent();
    }

    private void OnKeyDown(object? sender, KeyEventArgs e)
    {
        // The cast throws when DataContext holds any other type.
        var vm = (ViewModels.Types.TypeEditors.DateTimeEditor)DataContext!;
        if (e.Key == Key.Enter) vm.CommitEdit();
        if (e.Key == Key.Escape) vm.Reset();
    }
}
