using System.Reflection;
using Grpc.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.MessageProject;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Execution;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// A call of one method of a client: its request, its response, and the commands that start and
/// stop it. IsBusy while the call runs.
/// </summary>
public abstract class CallViewModelBase : ViewModelBase
{
    protected CallViewModelBase(MethodInfo method, ClientGroup client)
    {
        Method = method;
        Client = client;
        StartCommand = CreateCommand(Start);
        StopCommand = CreateCommand(Stop);
        GlobalHub.subscribe<MsgClientUpdated>(m =>
        {
            if (m.Client.Path == Client.Path) Client = m.Client;
        }).Then(MarkForCleanup);
    }

    public MethodInfo Method { get; }

    /// <summary>
    /// The client, as its config was last saved.
    /// </summary>
    public ClientGroup Client { get; private set; }

    public ICommand StartCommand { get; }

    public ICommand StopCommand { get; }

    /// <summary>
    /// Calls the method with the request as edited and shows the response; an error shows as the
    /// response.
    /// </summary>
    public abstract Task Start();

    /// <summary>
    /// Cancels the running call.
    /// </summary>
    public void Stop() => Request.RequestEditor.CtsReq?.Cancel();

    /// <summary>
    /// The request as edited: the arguments of the call and, for a call that writes a stream, its
    /// messages (null for the others); ok is false when they do not fit their types.
    /// </summary>
    public (bool ok, object[] parameters, object? stream) GetRequest()
    {
        var (ok, parameters) = Request.GetMethodParameters();
        if (Request is not ClientStreamingReqViewModel writes) return (ok, parameters, null);
        var (valid, stream) = writes.ClientStreamEditor.GetList();
        return (ok && valid, parameters, stream);
    }

    /// <summary>
    /// Shows a request: the arguments of the call (missing ones get defaults) and the messages of the
    /// stream it writes (null: unchanged).
    /// </summary>
    public void ShowRequest(object?[] parameters, object? stream)
    {
        Request.Init(parameters);
        if (stream is not null && Request is ClientStreamingReqViewModel writes) writes.ClientStreamEditor.Show(stream);
    }

    public override void Dispose()
    {
        Stop();
        Request.Dispose();
        Response.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// The request editor of the call.
    /// </summary>
    protected abstract UnaryReqViewModel Request { get; }

    /// <summary>
    /// The response editor of the call.
    /// </summary>
    protected abstract ViewModelBase Response { get; }

    /// <summary>
    /// The client's config; throws when it has no server URL.
    /// </summary>
    protected ClientConfig Config => Client.Config?.Value is { Url.Length: > 0 } config
        ? config
        : throw new InvalidOperationException($"The client {Client.Name} has no server URL: set it in the client's config");

    /// <summary>
    /// Shows the messages of the call's response stream in responses as they arrive, to the end of the
    /// stream or a stop; returns the stream's error, null when there is none. A stop is no error: the
    /// status tells it.
    /// </summary>
    protected static async Task<RpcException?> ReadResponses(ServerStreamingRespViewModel responses,
        ServerStreamingCallResponse call, CancellationToken token)
    {
        try
        {
            await responses.Read(new ReadServerStreamFeature().ReadResponseStream(call, token));
            return null;
        }
        catch (RpcException e)
        {
            return token.IsCancellationRequested ? null : e;
        }
    }
}
