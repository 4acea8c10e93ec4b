/*
 * Assembles the input tabs of a perf test: a parameters panel bound to the test's internal hub, a
 * request panel wrapping the client request view, and the shared details panel. It turns the
 * parameters into a PerfTestSettings for a run. It also pushes settings loaded from a test file
 * back into the parameters panel.
 */
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfInputViewModel : ViewModelBase
{
    public string[] Headers { get; } = new[] { "Parameters", "Request", "   Info   " };
    readonly DetailsViewModel _details;
    readonly string _testFile;
    readonly ClientGroup _client;
    readonly IHub _internalHub;
    readonly PerfReqViewModel _perfReq;
    readonly PerfParametersViewModel _perfParameters;

    public PerfInputViewModel(MethodInfo method,
        ViewModelBase clientReqViewModel,
        DetailsViewModel details,
        string testFile,
        ClientGroup client,
        IHub internalHub)
    {
        _perfReq = new PerfReqViewModel(method, clientReqViewModel);
        _perfParameters = new PerfParametersViewModel(internalHub);
        _details = details;
        _testFile = testFile;
        _client = client;
        _internalHub = internalHub;

        // The order matches Headers, so the tab titled Parameters shows the parameters panel,
        // Request shows the request panel and Info shows the details.
        TestInputs = [_perfParameters, _perfReq, _details];
    }

    public ViewModelBase[] TestInputs { get; }

    /// <summary>
    /// Ramp-up is kept in seconds on screen but passed on in milliseconds, so 2 s becomes 2000.
    /// </summary>
    public PerfTestSettings GetPerfSettings()
        => new PerfTestSettings(_perfParameters.LoadType,
            _perfParameters.VirtualUsers,
            _perfParameters.RampupSec * 1000,
            _perfParameters.InvokeIntervalMsec,
            _perfParameters.TestDurationSec,
            _perfParameters.BurstDurationSec,
            _perfParameters.BurstIntervalSec);

    /// <summary>
    /// Shows settings read from a test file; the load type goes through its radio flag, so the view
    /// follows it.
    /// </summary>
    public void ShowPerfSettings(PerfTestSettings settings)
    {
        // Setting the matching flag to true makes the parameters panel switch its LoadType, while
        // the two flags set to false only store false.
        _perfParameters.IsIncrementalLoad = settings.LoadType is PerfLoadType.RampUpLinear;
        _perfParameters.IsBurstLoad = settings.LoadType is PerfLoadType.Burst;
        _perfParameters.IsConstantLoad = settings.LoadType is PerfLoadType.Const;
        _perfParameters.VirtualUsers = settings.VirtualUsers;
        // Integer division converts back to seconds and drops any remainder, so 2500 ms shows as
        // 2.
        _perfParameters.RampupSec = settings.RampUpMsec / 1000;
        _perfParameters.InvokeIntervalMsec = settings.InvokeIntervalMsec;
        _perfParameters.TestDurationSec = settings.TestDurationSec;
        _perfParameters.BurstDurationSec = settings.BurstDurationSec;
        _perfParameters.BurstIntervalSec = settings.BurstIntervalSec;
    }
}
