/*
 * Handles the buttons in a file node's context view: one runs the bound node's delete command, and
 * both then close the delete button's flyout.
 */
using System.Reactive;

using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.FuncTest;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestFileNodeContext : UserControl
{
    public FuncTestFileNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// DataContext must be a FuncTestFileNode here, or this handler throws.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((FuncTestFileNode)DataContext!).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
