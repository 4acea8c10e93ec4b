/*
 * Performance test of a unary method: the base class runs it, and this class supplies a unary
 * request editor, a response class emitted without a stream, and a run through
 * CallPerfTestUnaryFeature publishing on the run's hub.
 */
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Perf;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public sealed class UnaryPerfTestViewModel : RequestPerfTestViewModel<UnaryReqViewModel>
{
    public UnaryPerfTestViewModel(MethodInfo method, string testFile, ClientGroup cg)
        : base(method, new UnaryReqViewModel(method, true, null), testFile, cg)
    {
    }

    protected override bool IsServerStreaming => false;

    protected override Task<PerfTestPlan> Run(PerfTestDataParams testData, object[] methodParams,
        ClientConfig config, IHub hub) =>
        new CallPerfTestUnaryFeature(testData, methodParams, config, Io, hub).Run();
}
