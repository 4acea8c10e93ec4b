using System.Reflection;
using Grpc.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc.Execution;

public static class ClientStreamingResponse
{
    /// <summary>
    /// Starts a client-streaming method ([Metadata, DateTime? deadline, CancellationToken]).
    /// </summary>
    public static ClientStreamingCallResponse call(ClientConfig config, MethodInfo method, object[] methodParams)
    {
        var (call, started) = CallObject.start(config, method, methodParams);
        return new ClientStreamingCallResponse { CallResult = call, Started = started };
    }

    /// <summary>
    /// Sends one request (an instance of the method's request type); once the call has failed, throws its RpcException.
    /// </summary>
    public static Task write(ClientStreamingCallResponse r, object instance) => CallObject.write(r.CallResult, instance);

    /// <summary>
    /// Completes the request stream and awaits the response: r with the response, status and trailers,
    /// or with the Error the call failed with.
    /// </summary>
    public static async Task<ClientStreamingCallResponse> completeWrite(ClientStreamingCallResponse r)
    {
        try
        {
            await CallObject.complete(r.CallResult);
            return CallObject.withEnd(r with { Response = await CallObject.response(r.CallResult) }, r.CallResult);
        }
        catch (RpcException e)
        {
            return CallObject.withError(r, e);
        }
    }

    /// <summary>
    /// r with the response headers.
    /// </summary>
    public static Task<ClientStreamingCallResponse> getResponseHeader(ClientStreamingCallResponse r) =>
        CallObject.withHeaders(r, r.CallResult);
}
