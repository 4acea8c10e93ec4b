using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Perf;

namespace Talvono.Features;

/// <summary>
/// Runs a performance test of a server-streaming method against the client's server, publishing
/// AllMetrics on hub; each call reads its response stream to the end.
/// </summary>
public class CallPerfTestServerStreamingFeature
{
    private readonly PerfTestDataParams _testData;
    private readonly object[] _methodParams;
    private readonly ClientConfig _config;
    private readonly IHub _hub;

    public CallPerfTestServerStreamingFeature(PerfTestDataParams testData, object[] methodParams, ClientConfig config,
        IOs io, IHub hub)
    {
        _testData = testData;
        _methodParams = methodParams;
        _config = config;
        _hub = hub;
    }

    /// <summary>
    /// Starts the run.
    /// </summary>
    public Task<PerfTestPlan> Run() =>
        Task.FromResult(PerfEngine.start(_testData.Settings,
            PerfCalls.serverStreaming(_config, _testData.Method, _methodParams), _hub));
}
