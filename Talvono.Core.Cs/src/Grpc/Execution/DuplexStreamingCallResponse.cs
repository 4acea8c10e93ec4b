namespace Talvono.Grpc.Execution;

/// <summary>
/// A duplex call: requests are written to it while its responses are read with CallInfo.MoveNext/GetCurrent
/// on CallResult, as for a server stream.
/// </summary>
public sealed record DuplexStreamingCallResponse : CallResponse
{
    public required CallInfo CallInfo { get; init; }

    /// <summary>
    /// The call object (AsyncDuplexStreamingCall of the request and response types).
    /// </summary>
    public required object CallResult { get; init; }
}
