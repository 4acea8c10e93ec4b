/*
 * Wraps the client request view model for the Request tab and keeps the method alongside it.
 * ClientRequest can be swapped, and bindings are notified when it changes.
 */
using System.Reflection;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfReqViewModel : ViewModelBase
{
    readonly MethodInfo _method;
    ViewModelBase _clientReqViewModel;

    public PerfReqViewModel(MethodInfo method, ViewModelBase clientReqViewModel)
    {
        _method = method;
        _clientReqViewModel = clientReqViewModel;
    }

    public ViewModelBase ClientRequest
    {
        get => _clientReqViewModel;
        set => this.RaiseAndSetIfChanged(ref _clientReqViewModel, value);
    }
}
