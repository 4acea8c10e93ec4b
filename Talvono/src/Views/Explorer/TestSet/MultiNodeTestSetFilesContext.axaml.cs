/*
 * Code-behind for a delete flyout: the cancel handler only hides the flyout on btnDelete, while
 * the delete handler runs the data context's DeleteCommand and then hides the flyout.
 */
using System.Reactive;
using Avalonia.Interactivity;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer.TestSet;

public partial class MultiNodeTestSetFilesContext : UserControl
{
    public MultiNodeTestSetFilesContext()
    {
        InitializeComponent();
    }
    
    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }
    
    /// <summary>
    /// DataContext must be a MultiNodeFile, or the cast throws.
    /// </summary>
    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
        ((MultiNodeFile)DataContext).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
