/*
 * Code-behind for a folder node's context control: confirming in the delete button's flyout runs
 * the bound node's delete command, and cancelling only closes the flyout.
 */
namespace Talvono.Views.Explorer.FuncTest;

using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.FuncTest;

public partial class FuncTestFolderNodeContext : UserControl
{
    public FuncTestFolderNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        this.btnDelete.Flyout?.Hide();
    }

    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
        // The cast throws if the DataContext is not a FuncTestFolderNode at click time.
        var dataContext = (FuncTestFolderNode)this.DataContext!;
        dataContext.DeleteCommand.Execute(Unit.Default);
        this.btnDelete.Flyout?.Hide();
    }
}
