namespace Talvono.Grpc.Execution;

/// <summary>
/// A running server-streaming call; its responses are read with CallInfo.MoveNext/GetCurrent on CallResult.
/// </summary>
public sealed record ServerStreamingCallResponse : CallResponse
{
    public required CallInfo CallInfo { get; init; }

    /// <summary>
    /// The call object (AsyncServerStreamingCall of the response type).
    /// </summary>
    public required object CallResult { get; init; }
}
