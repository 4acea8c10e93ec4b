/*
 * Code-behind for a view over several selected test set folders, whose delete flyout either closes
 * on cancel or runs the view model's delete command on confirm.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.TestSet;

namespace Talvono.Views.Explorer.TestSet;

public partial class MultiNodeTestSetFoldersContext : UserControl
{
    public MultiNodeTestSetFoldersContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        this.btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// DataContext must be a MultiNodeTestSetFolders, or the cast throws before the flyout closes.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((MultiNodeTestSetFolders)this.DataContext!).DeleteCommand.Execute(System.Reactive.Unit.Default);
        this.btnDelete.Flyout?.Hide();
    }
}
