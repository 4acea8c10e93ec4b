/*
 * Code-behind for a confirmation flyout on the delete button: cancel only closes the flyout, while
 * confirm runs the bound folders' delete command and then closes it.
 */
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.FuncTest;

namespace Talvono.Views.Explorer.FuncTest;

public partial class MultiNodeFuncTestFoldersContext : UserControl
{
    public MultiNodeFuncTestFoldersContext() => InitializeComponent();
    
    private void CancelButtonClick(object? sender, RoutedEventArgs e) => btnDelete.Flyout?.Hide();

    /// <summary>
    /// DataContext must be a MultiNodeFuncTestFolders here, because the cast throws on any other
    /// type.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((MultiNodeFuncTestFolders)DataContext!).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
