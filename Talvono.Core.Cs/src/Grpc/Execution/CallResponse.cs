using Grpc.Core;

namespace Talvono.Grpc.Execution;

/// <summary>
/// What every kind of call reports. Null until known: headers once read, status, trailers and
/// elapsed time once the call has ended.
/// </summary>
public abstract record CallResponse
{
    public Metadata? Headers { get; init; }
    public Metadata? Trailers { get; init; }
    public Status? Status { get; init; }

    /// <summary>
    /// The failure the call ended with, when it was caught rather than thrown.
    /// </summary>
    public RpcException? Error { get; init; }

    /// <summary>
    /// From the start of the call to its end.
    /// </summary>
    public TimeSpan? Elapsed { get; init; }

    internal long Started { get; init; }
}
