using System.Text;
using System.Web;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

/// <summary>
/// Inline HTML-encoded text, optionally coloured.
/// </summary>
public class HtmlString : IReportStringItem {
    private StringBuilder builder;

    public string Foreground { get; private set; }

    public string Text { get; private set; }

    public static HtmlString Create(string text, StringBuilder sb, string foreground = "") {
        text = text ?? "";
        return new HtmlString { Text = text, builder = sb, Foreground = foreground };
    }

    public void Build() {
        // A colour wraps the text in a span, so it stays inline as plain text does.
        if (string.IsNullOrWhiteSpace(Foreground))
            builder.Append(HttpUtility.HtmlEncode(Text));
        else
            builder.Append($"<span style=\"color: {Foreground}\">{HttpUtility.HtmlEncode(Text)}</span>");
    }
}
