namespace Talvono.Grpc.Execution;

/// <summary>
/// A finished unary call: the response, or the Error with its status and trailers.
/// </summary>
public sealed record UnaryCallResponse : CallResponse
{
    public object? Response { get; init; }
}
