/*
 * Hosts one perf test and creates the test view model that fits the gRPC method's call type:
 * unary, server streaming or client streaming. It mirrors the test's busy flag and initialises the
 * test once, on demand, through Exec. On disposal it disposes the test and resumes logging.
 */
using System;
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.ViewModels.Explorer;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfTestHostViewModel : ViewModelBase
{
    bool _isLoaded;

    public PerfTestHostViewModel(MethodInfo mi, string testFile, ClientGroup cg, IExplorerItem item)
    {
        var methodType = GrpcMethod.getMethodType(mi);

        if (methodType == MethodType.Unary)
        {
            TestType = new UnaryPerfTestViewModel(mi, testFile, cg);
        }
        else if (methodType == MethodType.ServerStreaming)
        {
            TestType = new ServerStreamingPerfTestViewModel(mi, testFile, cg);
        }
        else if (methodType == MethodType.ClientStreaming)
        {
            TestType = new ClientStreamingPerfTestViewModel(mi, testFile, cg);
        }
        else
        {
            // Any other method type is rejected when the host is built.
            throw new NotImplementedException();
        }

        // Keeps the host's IsBusy equal to the test's, so bindings on the host follow the running
        // test.
        TestType.SubscribeTo(x => x.IsBusy, vm => { IsBusy = vm.IsBusy; });
    }

    public GrpcPerfTestViewModelBase TestType { get; }

    public override void Dispose()
    {
        base.Dispose();
        TestType?.Dispose();
        Io.Log.Resume();
    }

    public void Init()
    {
        Exec(() =>
        {
            // The flag makes repeated Init calls build the results only once.
            if (_isLoaded) return;
            _isLoaded = true;
            TestType.Init();
        });
    }
}
