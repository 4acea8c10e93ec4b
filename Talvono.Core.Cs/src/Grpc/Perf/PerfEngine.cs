using System.Diagnostics;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc.Perf;

/// <summary>
/// Runs a performance test: VirtualUsers users each make a call every InvokeIntervalMsec (at once when a
/// call takes longer) until TestDurationSec has passed, and the run publishes AllMetrics on a hub every
/// half second and once at its end.
/// </summary>
public static class PerfEngine
{
    private static readonly TimeSpan ReportInterval = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// Starts the run. The users start one after another, evenly over RampUpMsec, whatever the load
    /// type; with Burst load they call for the first BurstDurationSec of every BurstIntervalSec and wait
    /// for the next burst the rest of the time (not counted as virtual users then). call makes one call
    /// and tells whether it was answered OK; false or an exception counts as an error response. Calls
    /// cut by the end or a cancel are not counted.
    /// </summary>
    public static PerfTestPlan start(PerfTestSettings settings, Func<CancellationToken, Task<bool>> call, IHub hub)
    {
        var cancel = new CancellationTokenSource();
        return new PerfTestPlan(cancel, Task.Run(() => Run(settings, call, hub, cancel.Token)));
    }

    private static async Task Run(PerfTestSettings settings, Func<CancellationToken, Task<bool>> call, IHub hub,
        CancellationToken cancel)
    {
        using var end = CancellationTokenSource.CreateLinkedTokenSource(cancel);
        end.CancelAfter(TimeSpan.FromSeconds(settings.TestDurationSec));
        var samples = new PerfSamples();
        var clock = Stopwatch.StartNew();
        var users = Task.WhenAll(Enumerable.Range(0, settings.VirtualUsers)
            .Select(i => User(i, settings, call, samples, clock, end.Token)));

        while (await Task.WhenAny(users, Task.Delay(ReportInterval)) != users)
            hub.Publish(Hub.createReq(samples.Report(clock.Elapsed)));
        hub.Publish(Hub.createReq(samples.Report(clock.Elapsed)));
    }

    private static async Task User(int index, PerfTestSettings settings, Func<CancellationToken, Task<bool>> call,
        PerfSamples samples, Stopwatch clock, CancellationToken end)
    {
        var calling = false;
        try
        {
            var start = (double)settings.RampUpMsec * index / settings.VirtualUsers;
            await Task.Delay(TimeSpan.FromMilliseconds(start), end);
            while (!end.IsCancellationRequested)
            {
                var pause = Pause(settings, clock.Elapsed);
                if (pause > TimeSpan.Zero)
                {
                    if (calling) samples.Leave();
                    calling = false;
                    await Task.Delay(pause, end);
                    continue;
                }

                if (!calling) samples.Join();
                calling = true;
                var next = clock.Elapsed + TimeSpan.FromMilliseconds(settings.InvokeIntervalMsec);
                var started = Stopwatch.GetTimestamp();
                bool ok;
                try
                {
                    ok = await call(end);
                }
                catch (Exception)
                {
                    ok = false;
                }

                if (end.IsCancellationRequested) break;
                samples.Add(Stopwatch.GetElapsedTime(started), ok);
                var wait = next - clock.Elapsed;
                if (wait > TimeSpan.Zero) await Task.Delay(wait, end);
            }
        }
        catch (OperationCanceledException)
        {
            // The run has ended; a user calling then still counts in the last report.
        }
    }

    /// <summary>
    /// How long a user waits at elapsed before the next burst; zero during a burst and for other loads.
    /// </summary>
    private static TimeSpan Pause(PerfTestSettings settings, TimeSpan elapsed)
    {
        if (settings.LoadType != PerfLoadType.Burst || settings.BurstIntervalSec <= settings.BurstDurationSec)
            return TimeSpan.Zero;
        var period = TimeSpan.FromSeconds(settings.BurstIntervalSec);
        var inPeriod = TimeSpan.FromTicks(elapsed.Ticks % period.Ticks);
        return inPeriod < TimeSpan.FromSeconds(settings.BurstDurationSec) ? TimeSpan.Zero : period - inPeriod;
    }
}
