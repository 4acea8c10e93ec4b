using System.Reflection;
using Grpc.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Execution;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// A client-streaming call: Start opens the call, Write sends messages, End write completes the stream
/// and shows the response with its headers and trailers. Stop cancels the call.
/// </summary>
public sealed class ClientStreamingViewModel : CallViewModelBase
{
    public ClientStreamingViewModel(MethodInfo method, ClientGroup client) : base(method, client)
    {
        ReqViewModel = new ClientStreamingReqViewModel(method, true);
        RespViewModel = new ClientStreamingRespViewModel(method);
    }

    public ClientStreamingReqViewModel ReqViewModel { get; }

    public ClientStreamingRespViewModel RespViewModel { get; }

    /// <summary>
    /// Whether the messages of the stream show as a tree, else as JSON.
    /// </summary>
    public bool IsShowingClientStreamTree
    {
        get => ReqViewModel.IsShowingClientStreamTree;
        set
        {
            ReqViewModel.IsShowingClientStreamTree = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Opens the call and ends once its response is shown.
    /// </summary>
    public override async Task Start()
    {
        var (ok, parameters) = ReqViewModel.GetMethodParameters();
        RespViewModel.Init();
        if (!ok)
        {
            RespViewModel.Show(new FormatException(ReqViewModel.RequestEditor.ReadError));
            return;
        }

        IsBusy = true;
        try
        {
            var token = ReqViewModel.RequestEditor.CtsReq?.Token ?? CancellationToken.None;
            var call = ClientStreamingResponse.call(Config, Method, parameters);
            using var _ = (IDisposable)call.CallResult;
            var feature = new WriteClientStreamFeature();
            var ended = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            ReqViewModel.StartWriting(
                async item =>
                {
                    try
                    {
                        await feature.Write(call, item);
                    }
                    catch (RpcException)
                    {
                        // The call has failed: its response tells why.
                        ended.TrySetResult();
                    }
                },
                () =>
                {
                    ended.TrySetResult();
                    return Task.CompletedTask;
                });
            RespViewModel.StatusText = "writing";
            await using (token.Register(() => ended.TrySetResult()))
            {
                await ended.Task;
            }

            ReqViewModel.EndWriting();
            call = await feature.CompleteWrite(call);
            RespViewModel.Show(call);
            RespViewModel.StatusText = call.Status?.StatusCode.ToString() ?? "response";
        }
        catch (Exception e)
        {
            RespViewModel.Show(e);
            RespViewModel.StatusText = "error";
        }
        finally
        {
            ReqViewModel.EndWriting();
            ReqViewModel.RequestEditor.EndRequest();
            IsBusy = false;
        }
    }

    protected override UnaryReqViewModel Request => ReqViewModel;

    protected override ViewModelBase Response => RespViewModel;
}
