/*
 * Lists each summary entry as "Key : Value" under a sub-header, in dictionary enumeration order.
 */
using System.Collections.Generic;
using Talvono.Core.Cs.Reporting.HtmlReport;

namespace Talvono.Core.Cs.Reporting.ReportBuilder;

public class SummarySection : IReportSection {
    public Dictionary<string, string> SubItems { get; set; }

    public string Header { get; set; } = "Report Summary";

    public void Build(ITestCaseReportBuilder builder) {
        builder.AddSubHeader(Header);
        var ul = builder.AddUnorderedList();
        // Items are made with HtmlString directly, not through the item factory, so they are HTML
        // whatever the factory's setting.
        foreach (var si in SubItems) ul.Add(HtmlString.Create($"{si.Key} : {si.Value}", builder.GetBuilder()));
    }
}
