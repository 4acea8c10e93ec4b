/*
 * Exposes a server-streaming call's messages as an async sequence; CompleteRead passes the
 * response to getResponseHeader and returns what it gives back.
 */
using System.Runtime.CompilerServices;
using Talvono.Grpc.Execution;

namespace Talvono.Features;

public class ReadServerStreamFeature
{
    public async Task<ServerStreamingCallResponse> CompleteRead(ServerStreamingCallResponse resp)
    {
        return await ServerStreamingResponse.getResponseHeader(resp);
    }

    public async IAsyncEnumerable<object?> ReadResponseStream(ServerStreamingCallResponse resp,
        [EnumeratorCancellation]CancellationToken token)
    {
        // A cancelled token ends the loop before another MoveNext is attempted.
        while (! token.IsCancellationRequested && await resp.CallInfo.MoveNext(resp.CallResult, token))
        {
            yield return resp.CallInfo.GetCurrent(resp.CallResult);
        }
    }
}
