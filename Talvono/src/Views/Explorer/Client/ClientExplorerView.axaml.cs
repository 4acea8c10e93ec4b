/*
 * Opens a tab when a tree row is double-tapped: the row's item becomes a tab view model, built
 * with the view model's Io, and is published on the global hub.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.VisualTree;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs;

namespace Talvono.Views.Explorer.Client;

public partial class ClientExplorerView : UserControl
{
    public ClientExplorerView()
    {
        InitializeComponent();
        
        TreeDg.DoubleTapped += OnDoubleTapped;
    }

    private void OnDoubleTapped(object? sender, TappedEventArgs e)
    {
        // Walks up from the tapped control to its row; taps outside rows are ignored.
        var row = (e.Source as Control)?.FindAncestorOfType<TreeDataGridRow>();
        if(row is null) return;
        
        var item = (IExplorerItem)row.DataContext!;
        if(!item.CanOpen) return;

        var viewModel = DataContext as ClientExplorerViewModel;
        var newTabViewModel = TabFactory.From(item, viewModel!.Io);
        // No message is published when the factory returns null.
        if (newTabViewModel == null) return;

        GlobalHub.publish(new OpenTabMessage(newTabViewModel!));
    }
}
