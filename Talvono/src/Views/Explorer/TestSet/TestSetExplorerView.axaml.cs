/*
 * Double-tapping a row in the explorer tree grid either opens its item as a tab, announced through
 * the global hub, or expands or collapses it.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.TestSet;
using Talvono.ViewModels.Tabs;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetExplorerView : UserControl
{
    public TestSetExplorerView()
    {
        InitializeComponent();

        // TreeDg exists only after InitializeComponent, so subscribing must come after it.
        TreeDg.DoubleTapped += OnDoubleTapped;
    }

    private void OnDoubleTapped(object? sender, TappedEventArgs e)
    {
        // The tap source is usually an element inside a row, so walk up to the row; taps outside
        // rows are ignored.
        var row = (e.Source as Control)?.FindAncestorOfType<TreeDataGridRow>();

        if (row is not null)
        {
            var item = (IExplorerItem)row.DataContext!;

            if (item.CanOpen)
            {
                var viewModel = DataContext as TestSetExplorerViewModel;
                var tabVm = TabFactory.From(item, viewModel!.Io, "");
                // A null tab from the factory publishes nothing.
                if (tabVm is not null) GlobalHub.publish(new OpenTabMessage(tabVm));
            }
            else
            {
                // Leaves that cannot open do nothing.
                if (item.Items.Count > 0) item.IsExpanded = !item.IsExpanded;
            }
        }
    }
}
