namespace Talvono.Grpc.Dynamic;

/// <summary>
/// A call with its one response (null when the call failed or streams its responses): rules on the
/// response read it as $.Response, $.Headers, $.Trailers, $.Status.
/// </summary>
public sealed class ResponseOf<TResponse> : CallOutcome
{
    public TResponse? Response { get; set; }
}
