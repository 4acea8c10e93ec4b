/*
 * Code-behind for a test-set folder's context control: the Delete handler runs the folder's
 * DeleteCommand with Unit.Default, and both handlers then hide the flyout attached to btnDelete.
 */
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.TestSet;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetFolderNodeContext : UserControl
{
    public TestSetFolderNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// DataContext must be a TestSetFolderNode, or the cast throws.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((TestSetFolderNode)DataContext!).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
