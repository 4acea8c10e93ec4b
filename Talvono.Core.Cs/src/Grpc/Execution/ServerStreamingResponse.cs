using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc.Execution;

public static class ServerStreamingResponse
{
    /// <summary>
    /// Starts a server-streaming method ([request, Metadata, DateTime? deadline, CancellationToken]).
    /// </summary>
    public static ServerStreamingCallResponse call(ClientConfig config, MethodInfo method, object[] methodParams)
    {
        var (call, started) = CallObject.start(config, method, methodParams);
        return new ServerStreamingCallResponse { CallInfo = new CallInfo(call.GetType()), CallResult = call, Started = started };
    }

    /// <summary>
    /// r with the response headers and, once the stream has ended, the status and trailers.
    /// </summary>
    public static async Task<ServerStreamingCallResponse> getResponseHeader(ServerStreamingCallResponse r) =>
        CallObject.withEnd(await CallObject.withHeaders(r, r.CallResult), r.CallResult);
}
