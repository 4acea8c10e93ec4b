/*
 * Code-behind whose two click handlers close the flyout on btnDelete, the delete handler first
 * running the bound node's delete command.
 */
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.PerfTest;
namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestFileNodeContext : UserControl
{
    public PerfTestFileNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        // A DataContext of another type throws here, before anything is deleted.
        var vm = (PerfTestFileNode)DataContext!;
        vm.DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
