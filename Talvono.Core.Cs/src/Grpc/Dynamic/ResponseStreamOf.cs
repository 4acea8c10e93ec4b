namespace Talvono.Grpc.Dynamic;

/// <summary>
/// A call with the responses of its stream: rules on the response stream read it as
/// $.ResponseStream[i], $.Headers, $.Trailers, $.Status.
/// </summary>
public sealed class ResponseStreamOf<TResponse> : CallOutcome
{
    public List<TResponse> ResponseStream { get; set; } = [];
}
