/*
 * Code-behind for a delete confirmation flyout. Cancel only hides the flyout, while confirming
 * runs the view model's delete command and then closes both the flyout and any enclosing popup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using System.Reactive;
using Talvono.Utils;
using Talvono.ViewModels.Explorer.Client;

namespace Talvono.Views.Explorer.Client;

public partial class ClientRootNodeContext: UserControl
{
    public ClientRootNodeContext()
    {
        InitializeComponent();
    }

    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    /// <summary>
    /// Throws if DataContext is null or is not a ClientRootNode.
    /// </summary>
    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((ClientRootNode)DataContext!).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
        // Closes the nearest ancestor Popup, if one exists, so the surrounding menu disappears
        // after deletion.
        this.FindLogicalAncestorOfType<Popup>()?.Close();
    }
}
