/*
 * Renders a second-level heading into the builder passed to Create, HTML-encoding the text.
 */
using System.Text;
using System.Web;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlSubHeader : IReportSubHeader {
    private StringBuilder builder;

    public string Text { get; private set; }

    public static IReportSubHeader Create(string text, StringBuilder sb) {
        // Null text becomes empty, giving an empty h2.
        text = text ?? "";
        return new HtmlSubHeader { Text = text, builder = sb };
    }

    public void Build() {
        builder.AppendLine("<h2>");
        builder.AppendLine(HttpUtility.HtmlEncode(Text));
        builder.AppendLine("</h2>");
    }
}
