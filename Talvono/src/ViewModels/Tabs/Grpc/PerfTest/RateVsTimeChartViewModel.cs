/*
 * Plots throughput, the Rate metric in responses per second, against elapsed time, adding each
 * point under the chart's Sync lock.
 */
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class RateVsTimeChartViewModel : BaseTimeChartViewModel
{
    public RateVsTimeChartViewModel() : base("Throughput", "resp/s")
    {
    }

    protected override void OnPerfResultsReceived(AllMetrics mc)
    {
        lock (Sync)
        {
            ShowMetric(mc.Rate, mc.Elapsed);
        }
    }
}
