/*
 * Plots three latency series against elapsed time: P95, average and median. All three points of
 * one sample are added under the chart's Sync lock.
 */
using Talvono.Core;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class LatencyVsTimeChartViewModel : BaseTimeChartViewModel
{
    public LatencyVsTimeChartViewModel() : base("Response Latency (P95, P50 and Avg)", "Time (msec)")
    {
    }

    protected override void OnPerfResultsReceived(AllMetrics mc)
    {
        lock (Sync)
        {
            ShowMetric(mc.P95, mc.Elapsed);
            ShowMetric(mc.Average, mc.Elapsed);
            ShowMetric(mc.Median, mc.Elapsed);
        }
    }
}
