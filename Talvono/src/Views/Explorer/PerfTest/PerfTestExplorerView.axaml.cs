/*
 * Turns double-taps on the tree grid into actions: an openable row's item becomes a tab published
 * on the global hub, while other rows with children toggle expansion.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.VisualTree;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.Tabs;

namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestExplorerView : UserControl
{
    public PerfTestExplorerView()
    {
        InitializeComponent();
        TreeDg.DoubleTapped += OnDoubleTapped;
    }

    private void OnDoubleTapped(object? sender, TappedEventArgs e)
    {
        // The row is found by walking up from the tapped control, and taps outside any row are
        // ignored.
        if ((e.Source as Control)?.FindAncestorOfType<TreeDataGridRow>() is { } row)
        {
            var item = (IExplorerItem)row.DataContext!;
            if (item.CanOpen)
            {
                var vm = DataContext as PerfTestExplorerViewModel;

                var tab = TabFactory.From(item, vm!.Io);
                // Nothing is published when the factory returns null.
                if (tab is not null) GlobalHub.publish(new OpenTabMessage(tab));
            }
            else if (item.Items.Count > 0) item.IsExpanded = !item.IsExpanded;
        }
    }
}
