/*
 * Bundles the charts for a default run: latency, throughput and availability over time. It starts
 * them together on one hub and stops them together. Dispose releases each chart after the base
 * disposal.
 */
using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfTestDefaultViewModel : ViewModelBase, IPerfTestViewModel
{
    public LatencyVsTimeChartViewModel ResponseTimeChart { get; } = new();

    public RateVsTimeChartViewModel RateVsTimeChart { get; } = new();

    public AvailabilityVsTimeChartViewModel AvailabilityVsTimeChart { get; } = new();

    public void Start(IHub hub)
    {
        ResponseTimeChart.Start(hub);
        RateVsTimeChart.Start(hub);
        AvailabilityVsTimeChart.Start(hub);
    }

    public void Stop()
    {
        ResponseTimeChart.Stop();
        RateVsTimeChart.Stop();
        AvailabilityVsTimeChart.Stop();
    }

    public override void Dispose()
    {
        base.Dispose();
        ResponseTimeChart.Dispose();
        RateVsTimeChart.Dispose();
        AvailabilityVsTimeChart.Dispose();
    }
}
