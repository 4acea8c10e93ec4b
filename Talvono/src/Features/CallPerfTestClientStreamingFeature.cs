using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Perf;

namespace Talvono.Features;

/// <summary>
/// Runs a performance test of a client-streaming method against the client's server, publishing
/// AllMetrics on hub; each call writes the test's RequestStream.
/// </summary>
public class CallPerfTestClientStreamingFeature
{
    private readonly PerfTestDataParams _testData;
    private readonly object[] _methodParams;
    private readonly ClientConfig _config;
    private readonly IHub _hub;

    public CallPerfTestClientStreamingFeature(PerfTestDataParams testData, object[] methodParams, ClientConfig config,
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
            PerfCalls.clientStreaming(_config, _testData.Method, _methodParams, _testData.RequestStream), _hub));
}
