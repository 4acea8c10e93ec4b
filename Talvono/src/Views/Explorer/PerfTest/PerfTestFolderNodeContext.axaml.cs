/*
 * Code-behind for a delete flyout: confirming runs the bound folder node's delete command, and
 * either choice closes the flyout.
 */
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.PerfTest;

namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestFolderNodeContext : UserControl
{
    public PerfTestFolderNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// Requires DataContext to be a PerfTestFolderNode, or the cast throws.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((PerfTestFolderNode)DataContext!).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
