/*
 * Keeps the metric tiles of a running perf test up to date from AllMetrics samples published on a
 * hub. Start subscribes and clears the tiles, and Stop drops the subscription. Each sample
 * overwrites the plain tiles, folds into the running minimum and maximum, and sets the elapsed
 * time. Tiles are matched to metrics by title, so metric names must equal the titles listed below.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfMetricsViewModel : ViewModelBase
{
    IDisposable _perfSubscription;

    public void Stop()
    {
        _perfSubscription?.Dispose();
        _perfSubscription = null;
    }

    public void Start(IHub hub)
    {
        _perfSubscription = hub.Subscribe<AllMetrics>(OnPerfResultsReceived);
        // Reset zeroes every tile, then MIN is raised to the sentinel so that any positive minimum
        // from the first sample is smaller and replaces it.
        foreach (var m in Metrics) m.Reset();
        Metrics.First(t => t.Title == "MIN").Value = PerfMetricItemMin.SentinelMaxValue;
    }

    void OnPerfResultsReceived(AllMetrics mc)
    {
        void UpdateTile(Metric m)
        {
            // A metric whose name matches no tile is skipped rather than failing.
            var metricViewModel = Metrics.FirstOrDefault(t => t.Title == m.Name);
            if (metricViewModel == null) return;
            metricViewModel.Unit = m.Unit;
            metricViewModel.Value = m.Value;
        }

        UpdateTile(mc.Average);
        UpdateTile(mc.P95);
        UpdateTile(mc.Rate);
        UpdateTile(mc.Median);
        UpdateTile(mc.VirtualUsers);
        UpdateTile(mc.ErrorCount);
        UpdateTile(mc.OKCount);

        // Unlike UpdateTile, First here throws when no tile carries the metric's name.
        var minMetric = Metrics.First(t => t.Title == mc.Min.Name);
        // Keeps the smallest positive minimum seen. With 999999 stored, a sample minimum of 12.3
        // is taken, and a later 15 leaves 12.3 in place.
        minMetric.Value = (mc.Min.Value > 0) && (mc.Min.Value < minMetric.Value) ? mc.Min.Value : minMetric.Value;

        var maxMetric = Metrics.First(t => t.Title == mc.Max.Name);
        // Keeps the largest maximum seen; after Start the tile begins at zero.
        maxMetric.Value = (mc.Max.Value > maxMetric.Value) ? mc.Max.Value : maxMetric.Value;

        // Elapsed time is stored as ticks for the timespan tile to format.
        Metrics.First(t => t.Title == "ELAPSED").Value = mc.Elapsed.Ticks;
    }

    public ObservableCollection<PerfMetricItem> Metrics { get; } = new()
    {
        new PerfMetricItem("P95", 0d, "ms", "95th percentile"),
        new PerfMetricItem("AVERAGE", 0d, "ms", "Average response time"),
        new PerfMetricItem("MEDIAN", 0d, "ms",
            "Median /p50 response time"),
        new PerfMetricItemMin("MIN", PerfMetricItemMin.SentinelMaxValue, "ms",
            "min response time"),
        new PerfMetricItem("MAX", 0d, "ms", "max response time"),
        new PerfMetricItem("RATE", 0d, "resp/s",
            "responses per second"),
        new PerfMetricItem("VIRT USERS", 0d, "  ",
            "count of active virtual users"),
        new PerfMetricItemRawCount("ERROR RESP", 0d, "  ",
            "number of failed responses"),
        new PerfMetricItemRawCount("OK RESP", 0d, "  ",
            "number of okay responses"),
        new PerfMetricItemTimespan("ELAPSED",
            TimeSpan.FromMinutes(0).Ticks, string.Empty, "Elapsed time")
    };
}
