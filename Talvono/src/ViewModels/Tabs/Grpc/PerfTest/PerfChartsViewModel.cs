/*
 * Holds the single chart view model shown on a results panel.
 */
namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfChartsViewModel : ViewModelBase
{
    public PerfChartsViewModel(ViewModelBase chart)
    {
        Chart = chart;
    }

    public ViewModelBase Chart { get; }
}
