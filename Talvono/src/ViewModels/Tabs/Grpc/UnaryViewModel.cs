using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// A unary call: the request on one side, the response with its headers and trailers on the other.
/// </summary>
public sealed class UnaryViewModel : CallViewModelBase
{
    public UnaryViewModel(MethodInfo method, ClientGroup client) : base(method, client)
    {
        ReqViewModel = new UnaryReqViewModel(method, true, null);
        RespViewModel = new UnaryRespViewModel(method);
    }

    public UnaryReqViewModel ReqViewModel { get; }

    public UnaryRespViewModel RespViewModel { get; }

    /// <summary>
    /// Whether the request and the response show as trees, else as JSON.
    /// </summary>
    public bool IsShowingRequestTreeEditor
    {
        get => ReqViewModel.IsShowingRequestTreeEditor;
        set
        {
            ReqViewModel.IsShowingRequestTreeEditor = value;
            RespViewModel.IsShowingResponseTreeEditor = ReqViewModel.IsShowingRequestTreeEditor;
            this.RaisePropertyChanged();
        }
    }

    public override async Task Start()
    {
        var (ok, parameters) = ReqViewModel.GetMethodParameters();
        if (!ok)
        {
            RespViewModel.Show(new FormatException(ReqViewModel.RequestEditor.ReadError));
            return;
        }

        IsBusy = true;
        RespViewModel.Init();
        try
        {
            RespViewModel.Show(await UnaryResponse.call(Config, Method, parameters));
        }
        catch (Exception e)
        {
            RespViewModel.Show(e);
        }
        finally
        {
            ReqViewModel.RequestEditor.EndRequest();
            IsBusy = false;
        }
    }

    protected override UnaryReqViewModel Request => ReqViewModel;

    protected override ViewModelBase Response => RespViewModel;
}
