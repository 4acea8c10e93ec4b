/*
 * Plots availability over time as the percentage of successful calls among all calls in each
 * metrics update, rounded to two decimals.
 */
using System;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class AvailabilityVsTimeChartViewModel() : BaseTimeChartViewModel("Availability %", "%")
{
    protected override void OnPerfResultsReceived(AllMetrics mc)
    {
        // No point is plotted until one call succeeds, which also avoids dividing by zero.
        if (mc.OKCount.Value==0) return;
        
        lock (Sync)
        {
            // For example 200 OK and 10 errors gives 200 / (200 + 10) * 100 = 95.24.
            var avail = mc.OKCount.Value / (mc.OKCount.Value + mc.ErrorCount.Value) * 100;
            avail = Math.Round(avail, 2, MidpointRounding.AwayFromZero);
            ShowMetric(new Metric("Availability", avail, "%"), mc.Elapsed);
        }
    }
}
