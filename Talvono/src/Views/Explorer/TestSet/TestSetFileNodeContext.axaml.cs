/*
 * Backs a delete confirmation flyout: Cancel just closes it, while Delete runs the bound
 * TestSetFileNode's delete command and then closes it.
 */
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer.TestSet;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetFileNodeContext : UserControl
{
    public TestSetFileNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        // Assumes the DataContext is a TestSetFileNode; any other type makes this cast throw.
        var ctx = (TestSetFileNode) DataContext!;
        ctx.DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
