/*
 * Renders text in a pre block, encoded for HTML.
 */
using System.Text;
using System.Web;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlPreformattedText : IReportPreformattedText {
    private StringBuilder builder;

    public string Text { get; private set; }

    public static IReportPreformattedText Create(string text, StringBuilder sb) {
        text = text ?? "";
        return new HtmlPreformattedText { Text = text, builder = sb };
    }

    public void Build() {
        builder.AppendLine("<pre>");
        // This matches the literal characters \r\n of escaped text, not a real line break, which
        // the pre block keeps. Encoding leaves backslashes alone, so the match still works after
        // it.
        builder.AppendLine(HttpUtility.HtmlEncode(Text).Replace("\\r\\n", "<br/>"));
        builder.AppendLine("</pre>");
    }
}
