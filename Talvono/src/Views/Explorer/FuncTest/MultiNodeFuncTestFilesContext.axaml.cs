/*
 * User control with a delete button whose flyout asks for confirmation: cancel only closes the
 * flyout, while confirm runs the bound file's delete command and then closes it.
 */
using Avalonia.Controls;
using Talvono.ViewModels.Explorer;
using Avalonia.Interactivity;
using System.Reactive;

namespace Talvono.Views.Explorer.FuncTest;

public partial class MultiNodeFuncTestFilesContext : UserControl
{
    public MultiNodeFuncTestFilesContext()
    {
        InitializeComponent();
    }
    
    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// DataContext must be a non-null MultiNodeFile when the confirm button is clicked, or the cast
    /// throws.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((MultiNodeFile)DataContext).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
