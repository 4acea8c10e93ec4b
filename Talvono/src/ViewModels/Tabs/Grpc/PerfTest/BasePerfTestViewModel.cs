/*
 * Abstract base for performance-test tabs that holds the request editor view model, creates the
 * details and perf-input panels, and binds the Start and Stop commands to the subclass's OnStart
 * and OnStop. Its enabled state follows the license flags and is re-announced whenever license
 * info changes.
 */
using System.Reflection;
using System.Windows.Input;
using Talvono.Core.Cs;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public abstract class BasePerfTestViewModel<TReq> : GrpcPerfTestViewModelBase where TReq : ViewModelBase
{
    protected readonly TReq _clientReqViewModel;
    private readonly PerfInputViewModel _perfInput;

    protected BasePerfTestViewModel(MethodInfo method, TReq clientReqViewModel, string testFile, ClientGroup cg)
        : base(method, testFile, cg)
    {
        _clientReqViewModel = clientReqViewModel;
        Details = new Tabs.Grpc.FuncTest.DetailsViewModel();

        StopCommand = CreateCommand(OnStop);
        StartCommand = CreateCommand(OnStart);

        // Built after Details is assigned because the perf-input panel receives that same Details
        // instance.
        _perfInput = new PerfInputViewModel(
            method,
            clientReqViewModel,
            Details,
            testFile, cg, InternalHub);
        // Raising IsEnabled makes bindings re-read the license flags; the subscription is handed
        // to MarkForCleanup to be released with the view model.
        LicenseInfoChanges.Subscribe(_ => this.RaisePropertyChanged(nameof(IsEnabled))).Then(MarkForCleanup);
    }

    public override bool IsEnabled => LicenseInfo.License.IsFeaturesWithSupport || LicenseInfo.License.IsFeaturesOnly;
    public override PerfInputViewModel PerfInput => _perfInput;

    public sealed override Tabs.Grpc.FuncTest.DetailsViewModel Details { get; }

    public ICommand StartCommand { get; }
    public ICommand StopCommand { get; }


    protected abstract Task OnStop();
    protected abstract Task OnStart();
}
