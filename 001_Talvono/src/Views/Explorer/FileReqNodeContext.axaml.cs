using System.Reactive;
using Avalonia.Controls;
using Avalonia.Interactivity;

// ReSharper disable InconsistentNaming

namespace Talvono.Views.Explorer;

public partial class FileReqNodeContext : UserControl
{
    public FileReqNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        // Cancel only closes the confirmation flyout; nothing is deleted.
        btnDelete.Flyout?.Hide();
    }

    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
        // DataContext must be a FileReqNode; otherwise the cast or the call below throws.
        var vm = (ViewModels.Explorer.FileReqNode)DataContext!;

        vm.DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
