/*
 * Renders a numbered list whose items come from the container base.
 */
using System.Text;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlOrderedList : HtmlContainerBase, IReportOrderedList {
    public static IReportOrderedList Create(StringBuilder sb) {
        return new HtmlOrderedList { builder = sb };
    }

    public override void Build() {
        builder.AppendLine("<ol>");
        foreach (var item in Items) {
            builder.AppendLine("<li>");
            // Each item writes into the builder it was created with, which must be this list's
            // builder for its output to land between the li tags.
            item.Build();
            builder.AppendLine("</li>");
        }

        builder.AppendLine("</ol>");
    }
}
