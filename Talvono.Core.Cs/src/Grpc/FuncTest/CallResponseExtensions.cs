using Talvono.Grpc.Execution;

namespace Talvono.Grpc.FuncTest;

public static class CallResponseExtensions
{
    /// <summary>
    /// Whether the call succeeded, the call itself (to show: its response or error, headers, trailers,
    /// status) and the error it failed with.
    /// </summary>
    public static (bool ok, object response, Exception? error) OkayOrFailed(this CallResponse call) =>
        (call.Error is null, call, call.Error);
}
