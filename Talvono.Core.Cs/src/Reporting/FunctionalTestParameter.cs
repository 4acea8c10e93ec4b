namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// The request and the expected responses of a functional test, as text.
/// </summary>
public class FunctionalTestParameter : IFunctionalTestParameter
{
    public string ClientStreamRequest { get; set; } = "";

    public bool IsErrorResponse { get; set; }

    public bool IsErrorServerStreamResponse { get; set; }

    public string Request { get; set; } = "";

    public string Response { get; set; } = "";

    public string ServerStreamResponse { get; set; } = "";
}
