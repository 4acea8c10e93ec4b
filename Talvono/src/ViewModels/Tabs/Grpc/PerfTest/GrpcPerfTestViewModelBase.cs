/*
 * Shared base for gRPC performance-test screens. It records the method, test file and client
 * group, finds the matching perf test, and owns an internal hub separate from the global one.
 * Whenever the global hub reports a client update, the client group is replaced. Subclasses supply
 * the chart, the details and input panels, and the request text. Init must run after construction
 * to build the results panel around the subclass's chart.
 */
using System.Linq;
using System.Reflection;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.MessageProject;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public abstract class GrpcPerfTestViewModelBase : ViewModelBase
{
    PerfResultsViewModel _results;

    protected GrpcPerfTestViewModelBase(MethodInfo method, string testFile, ClientGroup cg)
    {
        // The test's own hub: the parameters tell the charts the load type on it.
        InternalHub = Hub.createHub();
        Method = method;
        TestFile = testFile;
        Client = cg;
        // First throws if the client group holds no perf test whose file equals testFile, so the
        // file must already be registered there.
        Test = cg.PerfTests.First(t => t.PerfTestFile == testFile);

        GlobalHub.subscribe<MsgClientUpdated>(OnClientUpdated).Then(MarkForCleanup);
    }

    public MethodInfo Method { get; }

    public IHub InternalHub { get; }

    public string TestFile { get; }

    public PerfTestStatus TestStatus { get; protected set; }

    public ClientGroup Client { get; private set; }

    public PerfTestGroup Test { get; }

    protected abstract ViewModelBase Chart { get; }

    public PerfResultsViewModel Results
    {
        get => _results;
        set => this.RaiseAndSetIfChanged(ref _results, value);
    }

    public abstract DetailsViewModel Details { get; }
    public abstract PerfInputViewModel PerfInput { get; }

    void OnClientUpdated(MsgClientUpdated obj)
    {
        Client = obj.Client;
    }

    /// <summary>
    /// Results are built here rather than in the constructor because Chart is abstract and its
    /// backing state belongs to the derived class.
    /// </summary>
    public virtual void Init()
    {
        Results = new PerfResultsViewModel(Chart);
    }

    public abstract string GetRequestContent();
}
