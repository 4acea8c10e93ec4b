// Stand-in gRPC server (stubs/GrpcTestServer): headers, trailer, delay and failure around each reply.
using Grpc.Core;

namespace Talvono.Stubs.GrpcTest;

/// <summary>
/// What every method does around its reply: response headers, its fixed trailer, the requested delay and failure.
/// </summary>
internal static class CallBehaviour
{
    private static long _ratedRequests;

    /// <summary>
    /// Sends the response headers (x-server, and every request header named x-*) and sets the trailer x-trailer.
    /// </summary>
    public static Task BeginAsync(ServerCallContext context, string trailer)
    {
        context.ResponseTrailers.Add("x-trailer", trailer);
        var headers = new Metadata { { "x-server", "talvono-test" } };
        foreach (var entry in context.RequestHeaders.Where(e => e.Key.StartsWith("x-")))
            headers.Add(entry);
        return context.WriteResponseHeadersAsync(headers);
    }

    /// <summary>
    /// Waits delayMs, then fails with failCode if set, else with UNAVAILABLE for errorRate percent of the
    /// requests that carry a rate (evenly spread: 50 fails every 2nd, 10 every 10th).
    /// </summary>
    public static async Task ApplyAsync(ServerCallContext context, int failCode, int delayMs = 0, int errorRate = 0)
    {
        if (delayMs > 0)
            await Task.Delay(delayMs, context.CancellationToken);
        if (failCode != 0)
            throw Failure((StatusCode)failCode, "requested failure");
        if (errorRate <= 0)
            return;
        var n = Interlocked.Increment(ref _ratedRequests);
        if (n * errorRate / 100 != (n - 1) * errorRate / 100)
            throw Failure(StatusCode.Unavailable, "error rate");
    }

    private static RpcException Failure(StatusCode code, string message) =>
        new(new Status(code, message), new Metadata { { "x-fail", ((int)code).ToString() } });
}
