using System.Reactive;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;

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

        // The menu around this one would show a node that is gone; it is found while this is in it.
        var menu = this.FindLogicalAncestorOfType<Popup>();
        vm.DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
        menu?.Close();
    }
}
