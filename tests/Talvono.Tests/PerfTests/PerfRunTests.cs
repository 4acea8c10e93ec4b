/*
 * Runs real performance tests of the test server's EchoService through the perf features and
 * inspects the metric reports published on the hub. Each test builds its test data the way the
 * perf views do, then starts the feature's Run. It collects every AllMetrics report until the run
 * task finishes. The tests cover the ramp-up of virtual users, how server errors in a client
 * stream are counted, and the pauses of burst load with early cancellation.
 */
using Grpc.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Grpc;
using static Talvono.Tests.FuncTests.FuncTestData;
using static Talvono.Tests.PerfTests.PerfTestData;

namespace Talvono.Tests.PerfTests;

/// <summary>
/// The runs are timed, so they run alone, after the tests that run in parallel.
/// </summary>
[CollectionDefinition(nameof(PerfRunTests), DisableParallelization = true)]
[Collection(nameof(PerfRunTests))]
public class PerfRunTests : IAsyncDisposable
{
    private readonly TestServer _server = TestServer.Start(0);
    private readonly ClientConfig _config;

    public PerfRunTests() => _config = new ClientConfig { Url = _server.Url };

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task Incremental_load_adds_the_virtual_users_one_by_one_over_the_ramp_up()
    {
        var method = await StubProtos.echoMethod("ServerStream");
        // Server streaming takes request, headers, deadline and token; the null deadline leaves
        // the calls without one.
        object[] methodParams = [message(requestType(method), """{"text":"s","count":2}"""), new Metadata(), null,
            CancellationToken.None];
        var test = create(method, methodParams, null,
            new PerfTestSettings(PerfLoadType.RampUpLinear, 4, 2000, 100, 3, 10, 15));
        var hub = Hub.createHub();

        var reports = await run(hub,
            () => new CallPerfTestServerStreamingFeature(test, methodParams, _config, LocalOs.Instance, hub).Run());

        var users = reports.Select(r => r.VirtualUsers.Value).ToArray();
        // Comparing the counts with their sorted copy checks that the reported number of virtual
        // users never drops during the run.
        Assert.Equal(users.Order(), users);
        // The first report can arrive after a second user has already joined, so 1 and 2 are both
        // accepted; by the last report all 4 must be running.
        Assert.InRange(users[0], 1, 2);
        Assert.Equal(4, users[^1]);
        Assert.True(reports[^1].OKCount.Value > 0);
    }

    [Fact]
    public async Task Server_errors_of_a_client_stream_count_as_error_responses_and_the_run_goes_on()
    {
        var method = await StubProtos.echoMethod("ClientStream");
        // Client streaming takes only headers, deadline and token; the request messages travel
        // separately as the stream built below.
        object[] methodParams = [new Metadata(), null, CancellationToken.None];
        var stream = requests(method, """{"text":"a","errorRate":50}""");
        var test = create(method, methodParams, stream, new PerfTestSettings(PerfLoadType.Const, 4, 0, 20, 2, 10, 15));
        var hub = Hub.createHub();

        var reports = await run(hub,
            () => new CallPerfTestClientStreamingFeature(test, methodParams, _config, LocalOs.Instance, hub).Run());

        var (ok, errors) = (reports[^1].OKCount.Value, reports[^1].ErrorCount.Value);
        // An errorRate of 50 makes about half the calls fail on the server. Those failures must
        // show up in ErrorCount, more than 10 of them, with the run still finishing.
        Assert.True(errors > 10, $"{errors} errors");
        // The error share of all responses must lie between 40% and 60%, matching the requested
        // rate.
        Assert.InRange(errors / (ok + errors), 0.4, 0.6);
    }

    [Fact]
    public async Task Burst_load_pauses_between_bursts_and_cancel_stops_the_run_early()
    {
        var method = await StubProtos.echoMethod("EchoAsync");
        object[] methodParams = [message(requestType(method), """{"text":"b"}"""), new Metadata(), null,
            CancellationToken.None];
        var test = create(method, methodParams, null, new PerfTestSettings(PerfLoadType.Burst, 3, 0, 50, 60, 1, 2));
        var hub = Hub.createHub();

        var reports = await run(hub,
            () => new CallPerfTestUnaryFeature(test, methodParams, _config, LocalOs.Instance, hub).Run(),
            async plan =>
            {
                // Cancelling at 2.7 s lets the run reach its second burst and still end well
                // before the run's full length.
                await Task.Delay(2700);
                await plan.CancelSource.CancelAsync();
            });

        bool UsersBetween(double from, double to, int users) => reports.Any(r =>
            r.Elapsed.TotalSeconds >= from && r.Elapsed.TotalSeconds < to && (int)r.VirtualUsers.Value == users);
        // The reports must show 3 users in the first second, 0 in the second and 3 again before
        // 2.9 s, proving bursts alternate with pauses; the message lists each report's time and
        // users for a failed run.
        Assert.True(UsersBetween(0, 1, 3) && UsersBetween(1, 2, 0) && UsersBetween(2, 2.9, 3),
            string.Join(", ", reports.Select(r => $"{r.Elapsed.TotalSeconds:0.00}s:{r.VirtualUsers.Value}")));
        // The last report must come before 4 s, showing that the cancel ended the run early.
        Assert.True(reports[^1].Elapsed < TimeSpan.FromSeconds(4), $"ended at {reports[^1].Elapsed}");
    }
}
