/*
 * Avalonia control whose cancel and confirm handlers close the delete button's flyout; confirming
 * first runs the bound file's delete command.
 */
using System.Reactive;
using System.Reactive.Disposables;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer;
using Avalonia.ReactiveUI;

namespace Talvono.Views.Explorer.PerfTest;

public partial class MultiNodePerfTestFilesContext : UserControl
{
    public MultiNodePerfTestFilesContext()
    {
        InitializeComponent();

    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        // With no flyout attached, nothing happens.
        btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// DataContext must be a MultiNodeFile, or the cast throws before the flyout hides.
    /// </summary>
    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
        ((MultiNodeFile)DataContext).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
