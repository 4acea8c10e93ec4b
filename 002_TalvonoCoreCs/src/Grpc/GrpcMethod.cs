using System.Reflection;
using Grpc.Core;

namespace Talvono.Grpc;

public static class GrpcMethod
{
    /// <summary>
    /// The call kind of a generated client method, read from its return type.
    /// </summary>
    public static MethodType getMethodType(MethodInfo mi) =>
        tryGetMethodType(mi) ?? throw new ArgumentException($"{mi.Name} is not an asynchronous gRPC call", nameof(mi));

    internal static MethodType? tryGetMethodType(MethodInfo mi)
    {
        var returnType = mi.ReturnType;
        if (!returnType.IsGenericType) return null;
        var definition = returnType.GetGenericTypeDefinition();
        if (definition == typeof(AsyncUnaryCall<>)) return MethodType.Unary;
        if (definition == typeof(AsyncServerStreamingCall<>)) return MethodType.ServerStreaming;
        if (definition == typeof(AsyncClientStreamingCall<,>)) return MethodType.ClientStreaming;
        if (definition == typeof(AsyncDuplexStreamingCall<,>)) return MethodType.DuplexStreaming;
        return null;
    }
}
