/*
 * Code-behind for the rate-versus-virtual-users chart control, which only loads its XAML-defined
 * content.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class RateVsVirtualUsersChartView : UserControl
{
    public RateVsVirtualUsersChartView()
    {
        InitializeComponent();
    }
}
