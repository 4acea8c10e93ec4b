/*
 * Charts response rate against virtual users by giving the base class a selector that reads Rate's
 * value from each metrics sample.
 */
using System;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class RateVsVirtualUsersChartViewModel : VirtualUsersChartViewModel
{
    protected override Func<AllMetrics, double> GetValueFunc { get; } = metrics => metrics.Rate.Value;

    public RateVsVirtualUsersChartViewModel() : base("Rate vs Virtual Users", "Rate vs Virtual Users",
        "resp/sec", 0)
    {
    }
}
