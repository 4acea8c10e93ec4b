/*
 * Renders an inline link into a shared builder, encoding the visible text.
 */
using System.Text;
using System.Web;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlHyperlink : IReportHyperlinkItem {
    private StringBuilder builder;

    public string Href { get; private set; }
    public string Text { get; private set; }

    public static HtmlHyperlink Create(string text, string href, StringBuilder sb) {
        // Without text the link shows the file name of href, so "out/run/report.html" shows
        // "report.html".
        text = text ?? System.IO.Path.GetFileName(href);
        return new HtmlHyperlink { Text = text, builder = sb, Href = href };
    }

    public void Build() {
        builder.Append($"<a href=\"{Href}\">{HttpUtility.HtmlEncode(Text)}</a>");
    }
}
