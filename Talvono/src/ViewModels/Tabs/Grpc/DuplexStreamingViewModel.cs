using System.Reflection;
using Grpc.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Execution;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// A duplex call: Start opens the call; messages are written while the responses arrive, one by one,
/// beside them; End write completes the request stream, and the call ends when the server ends its
/// stream. Stop cancels the call.
/// </summary>
public sealed class DuplexStreamingViewModel : CallViewModelBase
{
    public DuplexStreamingViewModel(MethodInfo method, ClientGroup client) : base(method, client)
    {
        ClientStreamEditor = new ClientStreamingReqViewModel(method, true);
        ServerStreamEditor = new ServerStreamingRespViewModel(method);
    }

    /// <summary>
    /// The request: the arguments of the call and the messages to write.
    /// </summary>
    public ClientStreamingReqViewModel ClientStreamEditor { get; }

    /// <summary>
    /// The response: the call's headers, trailers and status, and the messages that arrived.
    /// </summary>
    public ServerStreamingRespViewModel ServerStreamEditor { get; }

    /// <summary>
    /// Whether the messages to write show as a tree, else as JSON.
    /// </summary>
    public bool IsShowingClientStreamTree
    {
        get => ClientStreamEditor.IsShowingClientStreamTree;
        set
        {
            ClientStreamEditor.IsShowingClientStreamTree = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Opens the call and ends once the server has ended its stream.
    /// </summary>
    public override async Task Start()
    {
        var (ok, parameters) = ClientStreamEditor.GetMethodParameters();
        ServerStreamEditor.Init();
        if (!ok)
        {
            ServerStreamEditor.ShowCall(new FormatException(ClientStreamEditor.RequestEditor.ReadError));
            return;
        }

        IsBusy = true;
        try
        {
            var token = ClientStreamEditor.RequestEditor.CtsReq?.Token ?? CancellationToken.None;
            var call = DuplexStreamingResponse.call(Config, Method, parameters);
            using var _ = (IDisposable)call.CallResult;
            var writer = new WriteDuplexStreamFeature();
            var reading = true;
            ClientStreamEditor.StartWriting(
                async item =>
                {
                    try
                    {
                        await writer.Write(call, item);
                    }
                    catch (RpcException)
                    {
                        // The call has failed: the response stream tells why.
                        ClientStreamEditor.EndWriting();
                    }
                },
                async () =>
                {
                    try
                    {
                        var headers = await writer.CompleteWrite(call);
                        if (reading) ServerStreamEditor.ShowCall(headers);
                    }
                    catch (RpcException)
                    {
                        // As above.
                    }
                });

            // The responses of a duplex call read as those of a server stream do.
            var responses = new ServerStreamingCallResponse { CallInfo = call.CallInfo, CallResult = call.CallResult };
            var error = await ReadResponses(ServerStreamEditor, responses, token);
            reading = false;
            ClientStreamEditor.EndWriting();
            call = await DuplexStreamingResponse.getResponseHeader(call);
            ServerStreamEditor.ShowCall(error is null ? call : call with { Error = error });
        }
        catch (Exception e)
        {
            ServerStreamEditor.ShowCall(e);
        }
        finally
        {
            ClientStreamEditor.EndWriting();
            ClientStreamEditor.RequestEditor.EndRequest();
            IsBusy = false;
        }
    }

    protected override UnaryReqViewModel Request => ClientStreamEditor;

    protected override ViewModelBase Response => ServerStreamEditor;
}
