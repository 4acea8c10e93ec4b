namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// Expected values for a functional test, with request and response bodies held as strings.
/// </summary>
public interface IFunctionalTestParameter
{
    /// <summary>
    ///  The expected request during a client stream
    /// </summary>
    string ClientStreamRequest { get; set; }

    bool IsErrorResponse { get; set; }

    bool IsErrorServerStreamResponse { get; set; }

    string Request { get; set; }

    string Response { get; set; }

    /// <summary>
    /// The server stream os responses
    /// </summary>
    string ServerStreamResponse { get; set; }
}
