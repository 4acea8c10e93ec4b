namespace Talvono.Grpc.Execution;

/// <summary>
/// A client-streaming call: requests are written to it; once the writing is complete, the response.
/// </summary>
public sealed record ClientStreamingCallResponse : CallResponse
{
    /// <summary>
    /// The call object (AsyncClientStreamingCall of the request and response types).
    /// </summary>
    public required object CallResult { get; init; }

    public object? Response { get; init; }
}
