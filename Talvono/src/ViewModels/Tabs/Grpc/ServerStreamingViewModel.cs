using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Execution;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// A server-streaming call: the request on one side; on the other the responses, one by one as they
/// arrive, and the call's headers, trailers and status. Stop cancels the stream.
/// </summary>
public sealed class ServerStreamingViewModel : CallViewModelBase
{
    public ServerStreamingViewModel(MethodInfo method, ClientGroup client) : base(method, client)
    {
        ReqViewModel = new ServerStreamingReqViewModel(method);
        RespViewModel = new ServerStreamingRespViewModel(method);
    }

    public ServerStreamingReqViewModel ReqViewModel { get; }

    public ServerStreamingRespViewModel RespViewModel { get; }

    /// <summary>
    /// Whether the request and the responses show as trees, else as JSON.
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
        RespViewModel.Init();
        if (!ok)
        {
            RespViewModel.ShowCall(new FormatException(ReqViewModel.RequestEditor.ReadError));
            return;
        }

        IsBusy = true;
        try
        {
            var token = ReqViewModel.RequestEditor.CtsReq?.Token ?? CancellationToken.None;
            var call = ServerStreamingResponse.call(Config, Method, parameters);
            using var _ = (IDisposable)call.CallResult;
            var error = await ReadResponses(RespViewModel, call, token);
            call = await new ReadServerStreamFeature().CompleteRead(call);
            RespViewModel.ShowCall(error is null ? call : call with { Error = error });
        }
        catch (Exception e)
        {
            RespViewModel.ShowCall(e);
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
