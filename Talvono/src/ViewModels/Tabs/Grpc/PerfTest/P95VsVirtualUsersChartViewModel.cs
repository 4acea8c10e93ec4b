/*
 * Charts P95 latency against virtual users by giving the base class a selector that reads P95's
 * value from each metrics sample.
 */
using System;
using Talvono.Core;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class P95VsVirtualUsersChartViewModel : VirtualUsersChartViewModel
{
    protected override Func<AllMetrics, double> GetValueFunc { get; } = metrics => metrics.P95.Value;

    public P95VsVirtualUsersChartViewModel() : base("P95 vs Virtual Users", "P95 vs Virtual Users",
        "P95 (ms)", 1)
    {
    }
}
