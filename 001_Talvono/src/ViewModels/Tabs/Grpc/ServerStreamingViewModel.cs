using System.Reflection;
using Grpc.Core;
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
            var feature = new ReadServerStreamFeature();
            RpcException? error = null;
            try
            {
                await RespViewModel.Read(feature.ReadResponseStream(call, token));
            }
            catch (RpcException e)
            {
                // A stop is no error: the status tells it.
                if (!token.IsCancellationRequested) error = e;
            }

            call = await feature.CompleteRead(call);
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

    public override void Stop() => ReqViewModel.RequestEditor.CtsReq?.Cancel();

    public override (bool ok, object[] parameters, object? stream) GetRequest()
    {
        var (ok, parameters) = ReqViewModel.GetMethodParameters();
        return (ok, parameters, null);
    }

    public override void ShowRequest(object?[] parameters, object? stream) => ReqViewModel.Init(parameters);

    public override void Dispose()
    {
        Stop();
        ReqViewModel.Dispose();
        RespViewModel.Dispose();
        base.Dispose();
    }
}
