using System.Collections;
using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;

namespace Talvono.Grpc.Perf;

/// <summary>
/// One call of each kind as a performance run makes it: methodParams as ServiceClient.findMethods'
/// overload takes them, their CancellationToken replaced with the run's. The result tells whether the
/// call was answered OK; a failed call (RpcException) ends as false or throws.
/// </summary>
public static class PerfCalls
{
    public static Func<CancellationToken, Task<bool>> unary(ClientConfig config, MethodInfo method,
        object[] methodParams) =>
        async token => (await UnaryResponse.call(config, method, WithToken(methodParams, token))).Error is null;

    /// <summary>
    /// Reads the response stream to its end.
    /// </summary>
    public static Func<CancellationToken, Task<bool>> serverStreaming(ClientConfig config, MethodInfo method,
        object[] methodParams) =>
        async token =>
        {
            var call = ServerStreamingResponse.call(config, method, WithToken(methodParams, token));
            using var _ = (IDisposable)call.CallResult;
            while (await call.CallInfo.MoveNext(call.CallResult, token))
            {
            }

            return true;
        };

    /// <summary>
    /// Writes every request, then completes the stream and awaits the response.
    /// </summary>
    public static Func<CancellationToken, Task<bool>> clientStreaming(ClientConfig config, MethodInfo method,
        object[] methodParams, IEnumerable requests) =>
        async token =>
        {
            var call = ClientStreamingResponse.call(config, method, WithToken(methodParams, token));
            using var _ = (IDisposable)call.CallResult;
            foreach (var request in requests) await ClientStreamingResponse.write(call, request);
            return (await ClientStreamingResponse.completeWrite(call)).Error is null;
        };

    private static object[] WithToken(object[] methodParams, CancellationToken token) =>
        methodParams.Select(p => p is CancellationToken ? token : p).ToArray();
}
