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

    /// <summary>
    /// The response message type of a generated client method: the last type argument of its call type.
    /// </summary>
    internal static Type responseType(MethodInfo mi) => mi.ReturnType.GetGenericArguments()[^1];

    /// <summary>
    /// The type of the messages a client-streaming or duplex method writes: the first type argument.
    /// </summary>
    internal static Type requestType(MethodInfo mi) => mi.ReturnType.GetGenericArguments()[0];

    /// <summary>
    /// Whether the method writes a stream of requests (client streaming, duplex).
    /// </summary>
    internal static bool hasRequestStream(MethodInfo mi) =>
        tryGetMethodType(mi) is MethodType.ClientStreaming or MethodType.DuplexStreaming;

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
