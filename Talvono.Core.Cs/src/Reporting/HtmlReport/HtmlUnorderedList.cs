/*
 * Renders an HTML unordered list into the shared builder, wrapping each child's Build output in li
 * tags.
 */
using System.Text;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlUnorderedList : HtmlContainerBase, IReportUnorderedList
{
    public static IReportUnorderedList Create(StringBuilder sb)
    {
        return new HtmlUnorderedList() { builder = sb };
    }

    public override void Build()
    {
        builder.AppendLine("<ul>");

        // Children run in Items order; an empty list still emits the ul tags.
        foreach (var item in Items)
        {
            builder.AppendLine("<li>");
            item.Build();
            builder.AppendLine("</li>");
        }

        builder.AppendLine("</ul>");
    }
}
