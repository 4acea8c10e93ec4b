using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.Core.PerfMetrics;

/// <summary>
/// A report of a performance run: response times (ms) and the rate (responses per second) of the
/// responses since the previous report, the virtual users calling now, the OK and error responses
/// since the start, and the time since the start.
/// </summary>
public record AllMetrics(
    Metric Average,
    Metric P95,
    Metric Median,
    Metric Min,
    Metric Max,
    Metric Rate,
    Metric VirtualUsers,
    Metric ErrorCount,
    Metric OKCount,
    TimeSpan Elapsed) : IMsg
{
    /// <summary>
    /// The report under the names the metric tiles are titled with.
    /// </summary>
    public static AllMetrics create(double average, double p95, double median, double min, double max, double rate,
        int virtualUsers, long errors, long ok, TimeSpan elapsed) =>
        new(new Metric("AVERAGE", average, "ms"),
            new Metric("P95", p95, "ms"),
            new Metric("MEDIAN", median, "ms"),
            new Metric("MIN", min, "ms"),
            new Metric("MAX", max, "ms"),
            new Metric("RATE", rate, "resp/s"),
            new Metric("VIRT USERS", virtualUsers, ""),
            new Metric("ERROR RESP", errors, ""),
            new Metric("OK RESP", ok, ""),
            elapsed);
}
