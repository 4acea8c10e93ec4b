/*
 * Renders a top-level heading into the builder passed to Create, HTML-encoding the text.
 */
using System.Text;
using System.Web;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlHeader : IReportHeader {
    private StringBuilder builder;

    public string Text { get; private set; }

    public static IReportHeader Create(string text, StringBuilder sb) {
        // Null text becomes empty, so Build writes an empty h1 instead of throwing.
        text = text ?? "";
        return new HtmlHeader { Text = text, builder = sb };
    }

    public void Build() {
        builder.AppendLine("<h1>");
        builder.AppendLine(HttpUtility.HtmlEncode(Text));
        builder.AppendLine("</h1>");
    }
}
