/*
 * Confirms deletion through the delete button's flyout: Delete runs the bound MultiNodeFile's
 * DeleteCommand, and both Delete and Cancel then hide the flyout.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer;

namespace Talvono.Views.Explorer;

public partial class MultiNodeFileContext : UserControl
{
    public MultiNodeFileContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
        // The DataContext must be a MultiNodeFile; another type makes the cast throw.
        var model = (MultiNodeFile)DataContext!;
        model.DeleteCommand.Execute(System.Reactive.Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
