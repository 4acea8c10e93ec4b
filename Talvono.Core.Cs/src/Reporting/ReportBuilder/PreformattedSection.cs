/*
 * Writes a sub-header followed by the message as preformatted text, in that order.
 */
namespace Talvono.Core.Cs.Reporting.ReportBuilder;

public class PreformattedSection : IReportSection {
    private string message;

    public string Message {
        get => message;
        set => message = value;
    }

    public string Header { get; set; } = "";

    public void Build(ITestCaseReportBuilder builder) {
        builder.AddSubHeader(Header);
        builder.AddPreformattedText(Message);
    }
}
