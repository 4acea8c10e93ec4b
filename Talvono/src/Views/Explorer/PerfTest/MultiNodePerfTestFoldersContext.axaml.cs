/*
 * Handles the confirm and cancel buttons of the delete pop-up: both close btnDelete's flyout, and
 * confirm first runs the bound view model's DeleteCommand.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Explorer.PerfTest;

namespace Talvono.Views.Explorer.PerfTest;

public partial class MultiNodePerfTestFoldersContext : UserControl
{
    public MultiNodePerfTestFoldersContext()
    {
        InitializeComponent();
    }
    
    
    /// <summary>
    /// Cancel only closes the flyout and never touches the view model.
    /// </summary>
    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete!.Flyout?.Hide();
    }

    /// <summary>
    /// The cast throws unless DataContext is a MultiNodePerfTestFolders.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((MultiNodePerfTestFolders)DataContext!).DeleteCommand.Execute(System.Reactive.Unit.Default);
        // Both confirmation buttons sit inside btnDelete's flyout, so hiding it closes the pop-up.
        btnDelete!.Flyout?.Hide();
    }
}
