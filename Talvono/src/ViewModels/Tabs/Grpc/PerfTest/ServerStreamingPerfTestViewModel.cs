using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Perf;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

/// <summary>
/// A performance test of a server-streaming method: each call reads its response stream to the end.
/// </summary>
public sealed class ServerStreamingPerfTestViewModel : RequestPerfTestViewModel<ServerStreamingReqViewModel>
{
    public ServerStreamingPerfTestViewModel(MethodInfo method, string testFile, ClientGroup cg)
        : base(method, new ServerStreamingReqViewModel(method), testFile, cg)
    {
    }

    protected override bool IsServerStreaming => true;

    protected override Task<PerfTestPlan> Run(PerfTestDataParams testData, object[] methodParams,
        ClientConfig config, IHub hub) =>
        new CallPerfTestServerStreamingFeature(testData, methodParams, config, Io, hub).Run();
}
