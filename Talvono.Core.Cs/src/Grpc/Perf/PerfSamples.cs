using Talvono.Core.PerfMetrics;

namespace Talvono.Grpc.Perf;

/// <summary>
/// The responses of a performance run as they come in from its virtual users, and the users calling.
/// </summary>
internal sealed class PerfSamples
{
    private readonly object _lock = new();
    private List<double> _okTimes = [];
    private int _responses;
    private long _ok;
    private long _errors;
    private int _users;
    private TimeSpan _reported;

    public void Join() => Interlocked.Increment(ref _users);

    public void Leave() => Interlocked.Decrement(ref _users);

    public void Add(TimeSpan time, bool ok)
    {
        lock (_lock)
        {
            _responses++;
            if (ok)
            {
                _ok++;
                _okTimes.Add(time.TotalMilliseconds);
            }
            else
            {
                _errors++;
            }
        }
    }

    /// <summary>
    /// The report at elapsed; response times and rate are those of the responses since the previous
    /// report, and only OK responses have a time.
    /// </summary>
    public AllMetrics Report(TimeSpan elapsed)
    {
        List<double> times;
        int responses;
        long ok, errors;
        TimeSpan since;
        lock (_lock)
        {
            (times, _okTimes) = (_okTimes, []);
            (responses, _responses) = (_responses, 0);
            (ok, errors) = (_ok, _errors);
            (since, _reported) = (_reported, elapsed);
        }

        times.Sort();
        var seconds = (elapsed - since).TotalSeconds;
        return AllMetrics.create(
            times.Count > 0 ? times.Average() : 0,
            Percentile(times, 0.95),
            Percentile(times, 0.5),
            times.Count > 0 ? times[0] : 0,
            times.Count > 0 ? times[^1] : 0,
            seconds > 0 ? responses / seconds : 0,
            Volatile.Read(ref _users),
            errors,
            ok,
            elapsed);
    }

    /// <summary>
    /// The nearest-rank percentile of sorted values; 0 when there are none.
    /// </summary>
    private static double Percentile(List<double> sorted, double p) =>
        sorted.Count == 0 ? 0 : sorted[Math.Max(0, (int)Math.Ceiling(p * sorted.Count) - 1)];
}
