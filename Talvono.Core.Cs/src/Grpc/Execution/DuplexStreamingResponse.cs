using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc.Execution;

public static class DuplexStreamingResponse
{
    /// <summary>
    /// Starts a duplex method ([Metadata, DateTime? deadline, CancellationToken]).
    /// </summary>
    public static DuplexStreamingCallResponse call(ClientConfig config, MethodInfo method, object[] methodParams)
    {
        var (call, started) = CallObject.start(config, method, methodParams);
        return new DuplexStreamingCallResponse { CallInfo = new CallInfo(call.GetType()), CallResult = call, Started = started };
    }

    /// <summary>
    /// Sends one request (an instance of the method's request type); once the call has failed, throws its RpcException.
    /// </summary>
    public static Task write(DuplexStreamingCallResponse r, object instance) => CallObject.write(r.CallResult, instance);

    /// <summary>
    /// Completes the request stream only: responses go on arriving until MoveNext gives false.
    /// </summary>
    public static async Task<DuplexStreamingCallResponse> completeWrite(DuplexStreamingCallResponse r)
    {
        await CallObject.complete(r.CallResult);
        return r;
    }

    /// <summary>
    /// r with the response headers and, once the response stream has ended, the status and trailers.
    /// </summary>
    public static async Task<DuplexStreamingCallResponse> getResponseHeader(DuplexStreamingCallResponse r) =>
        CallObject.withEnd(await CallObject.withHeaders(r, r.CallResult), r.CallResult);
}
