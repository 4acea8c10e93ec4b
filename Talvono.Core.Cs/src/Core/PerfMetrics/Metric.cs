namespace Talvono.Core.PerfMetrics;

/// <summary>
/// One figure of a performance run; Name is the title of the tile and chart series that show it.
/// </summary>
public record Metric(string Name, double Value, string Unit);
