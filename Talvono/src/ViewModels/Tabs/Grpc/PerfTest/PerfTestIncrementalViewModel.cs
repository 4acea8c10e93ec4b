/*
 * Bundles the charts for an incremental-load run: latency and throughput over time, rate against
 * virtual users, and availability over time. Start subscribes all four to the same hub, and Stop
 * halts all four. Dispose releases each chart after the base class.
 */
using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfTestIncrementalViewModel : ViewModelBase, IPerfTestViewModel
{
    public LatencyVsTimeChartViewModel ResponseTimeChart { get; } = new();

    public RateVsVirtualUsersChartViewModel RateVsVirtualUsersChart { get; } = new();

    public AvailabilityVsTimeChartViewModel AvailabilityVsTimeChart { get; } = new();

    public RateVsTimeChartViewModel ThroughputChart { get; } = new();

    public void Start(IHub hub)
    {
        ResponseTimeChart.Start(hub);
        RateVsVirtualUsersChart.Start(hub);
        AvailabilityVsTimeChart.Start(hub);
        ThroughputChart.Start(hub);
    }

    public void Stop()
    {
        ResponseTimeChart.Stop();
        RateVsVirtualUsersChart.Stop();
        AvailabilityVsTimeChart.Stop();
        ThroughputChart.Stop();
    }

    public override void Dispose()
    {
        base.Dispose();
        ResponseTimeChart.Dispose();
        RateVsVirtualUsersChart.Dispose();
        AvailabilityVsTimeChart.Dispose();
        ThroughputChart.Dispose();
    }
}
