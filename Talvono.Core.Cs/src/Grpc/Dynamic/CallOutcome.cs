namespace Talvono.Grpc.Dynamic;

/// <summary>
/// What rules read of a finished call besides its responses.
/// </summary>
public abstract class CallOutcome
{
    /// <summary>
    /// The response headers by name (binary ones as base64).
    /// </summary>
    public Dictionary<string, string> Headers { get; set; } = [];

    public Dictionary<string, string> Trailers { get; set; } = [];

    /// <summary>
    /// The name of the status code ("OK", "NotFound" ...); "" while unknown.
    /// </summary>
    public string Status { get; set; } = "";
}
