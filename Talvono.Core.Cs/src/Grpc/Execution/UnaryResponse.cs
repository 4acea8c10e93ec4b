using System.Reflection;
using Grpc.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc.Execution;

public static class UnaryResponse
{
    /// <summary>
    /// Calls a unary method ([request, Metadata, DateTime? deadline, CancellationToken]) and awaits its end.
    /// A failed call (RpcException) comes back as the Error, with its status and trailers.
    /// </summary>
    public static async Task<UnaryCallResponse> call(ClientConfig config, MethodInfo method, object[] methodParams)
    {
        var (call, started) = CallObject.start(config, method, methodParams);
        using var _ = (IDisposable)call;
        var r = new UnaryCallResponse { Started = started };
        try
        {
            r = CallObject.withEnd(r with { Response = await CallObject.response(call) }, call);
        }
        catch (RpcException e)
        {
            r = CallObject.withError(r, e);
        }

        return await CallObject.withHeaders(r, call);
    }
}
