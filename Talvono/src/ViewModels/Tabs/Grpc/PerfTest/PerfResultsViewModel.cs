/*
 * Groups a results panel: a chart wrapper around the given chart and a fresh set of metric tiles.
 */
namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfResultsViewModel : ViewModelBase
{
    public PerfResultsViewModel(ViewModelBase chart)
    {
        PerfCharts = new PerfChartsViewModel(chart);
        Metrics = new PerfMetricsViewModel();
    }

    public PerfChartsViewModel PerfCharts { get; }

    public PerfMetricsViewModel Metrics { get; }
}
