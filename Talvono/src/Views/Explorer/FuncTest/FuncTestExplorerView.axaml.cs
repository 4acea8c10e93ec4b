/*
 * Handles double-clicks on rows of the explorer tree grid. An item that can open becomes a tab,
 * which is published through the global hub; otherwise a row with children expands or collapses.
 */
namespace Talvono.Views.Explorer.FuncTest;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.VisualTree;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.FuncTest;
using Talvono.ViewModels.Tabs;

public partial class FuncTestExplorerView : UserControl
{
    public FuncTestExplorerView()
    {
        InitializeComponent();

        // Subscribed after InitializeComponent, which creates TreeDg.
        TreeDg.DoubleTapped += OnDoubleTapped;
    }

    private void OnDoubleTapped(object? sender, TappedEventArgs e)
    {
        // The tap source may be a nested cell element, so walk up to its row; taps outside any row
        // do nothing.
        var row = (e.Source as Control)?.FindAncestorOfType<TreeDataGridRow>();
        if (row is not null)
        {
            var item = (IExplorerItem) row.DataContext!;
            if (item.CanOpen)
            {
                var vm = DataContext as FuncTestExplorerViewModel;
                var tab = TabFactory.From(item, vm!.Io);

                // A null tab from the factory publishes nothing.
                if(tab is not null) GlobalHub.publish(new OpenTabMessage(tab));

                // Returning here keeps openable items from also toggling expansion.
                return;
            }

            if (item.Items.Count > 0)
            {
                item.IsExpanded = !item.IsExpanded;
            }
        }
    }
}
