/*
 * Renders a paragraph with a colour style around the items added through its container base.
 */
using System.Text;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlParagraph : HtmlContainerBase, IReportParagraph {
    public string Foreground { get; private set; }

    public static IReportParagraph Create(StringBuilder sb, string foreground = "#132235") {
        return new HtmlParagraph { builder = sb, Foreground = foreground };
    }

    public override void Build() {
        // Foreground goes into the style attribute as given, and the default is "#132235".
        builder.AppendLine($"<p style=\"color: {Foreground}\">");
        foreach (var item in items) item.Build();
        builder.AppendLine("</p>");
    }
}
