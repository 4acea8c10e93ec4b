/*
 * Code-behind for the rate-versus-time chart control: builds its XAML-defined content, then hooks
 * the Loaded event, raised once attached to the visual tree.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class RateVsTimeChartView : UserControl
{
    public RateVsTimeChartView()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
    }
}
