/*
 * Builds an HTML test report through a fresh builder: a title with the status, then each section
 * in list order.
 */
namespace Talvono.Core.Cs.Reporting.ReportBuilder;

using System.Collections.Generic;
using System.Text;
using Talvono.Core.Cs.Reporting.HtmlReport;

public class ReportTemplate {
    private ITestCaseReportBuilder builder;

    public List<IReportSection> Sections { get; set; }

    public void Build(string status) {
        builder = new HtmlTestCaseReportBuilder();

        builder.Start();
        builder.AddHeader("Test Report : " + status);

        foreach (var section in Sections)
            section.Build(builder);

        builder.Build();
        builder.End();
    }

    /// <summary>
    /// Valid only after Build, which creates the builder; before it, this dereferences null.
    /// </summary>
    public StringBuilder GetBuilder() {
        return builder.GetBuilder();
    }
}
