namespace Talvono.Grpc;

/// <summary>
/// The four kinds of gRPC call.
/// </summary>
public enum MethodType
{
    Unary,
    ServerStreaming,
    ClientStreaming,
    DuplexStreaming
}
