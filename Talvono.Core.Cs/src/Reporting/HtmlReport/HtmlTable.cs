/*
 * Renders a table with one header row and one row per added line into a shared builder. Columns
 * must be added before rows, because each row is checked against the column count at the time it
 * is added. Build then writes the headers encoded and lets each cell item write itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlTable : HtmlContainerBase, IReportTable {
    private List<string> columnHeaders = new List<string>();

    private List<IReportItem[]> rowLines = new List<IReportItem[]>();

    public int Columns => columnHeaders.Count;

    public int Rows => rowLines.Count;

    public static IReportTable Create(StringBuilder sb) {
        return new HtmlTable { builder = sb };
    }

    /// <summary>
    /// Rows go through AddRow so they can be checked against the columns, and the generic Add of
    /// the base always throws.
    /// </summary>
    public override void Add(params IReportItem[] items) {
        throw new Exception("Please use AddColumn and AddRows method");
    }

    public void AddColumn(string header) {
        columnHeaders.Add(header);
    }

    public void AddRow(IReportItem[] rowLine) {
        // With two columns, a three-item row throws ArgumentException.
        if (rowLine.Length != columnHeaders.Count)
            throw new ArgumentException("Rows do not match the column count");

        rowLines.Add(rowLine);
    }

    public override void Build() {
        builder.AppendLine("<table id=\"t01\">");

        builder.AppendLine("<tr>");
        foreach (var header in columnHeaders)
            builder.AppendLine($"<th>{HttpUtility.HtmlEncode(header)}</th>");
        builder.AppendLine("</tr>");

        foreach (var rowLine in rowLines) {
            builder.AppendLine("<tr>");
            foreach (var item in rowLine) {
                builder.AppendLine("<td>");
                item.Build();
                builder.AppendLine("</td>");
            }

            builder.AppendLine("</tr>");
        }

        builder.AppendLine("</table>");
    }
}
