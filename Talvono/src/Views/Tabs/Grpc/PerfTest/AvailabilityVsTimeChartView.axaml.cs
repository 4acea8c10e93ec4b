/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class AvailabilityVsTimeChartView : UserControl
{
    public AvailabilityVsTimeChartView()
    {
        InitializeComponent();
    }
}
