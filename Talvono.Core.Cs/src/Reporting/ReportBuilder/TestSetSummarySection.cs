/*
 * Collects test run records through AddTestStatus, then Build turns them into one summary table
 * row each, in the order added. Unknown runs get an empty report cell; the others get a link to
 * their report file, which Build writes into the folder from the record's HTML text when no file
 * path is set. The link carries only the file name, so it resolves relative to the summary page's
 * own location.
 */
using System.Collections.Generic;
using System.IO;

namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// Summary table of a test set with one linked report file per test, written into folder.
/// </summary>
public class TestSetSummarySection : IReportSection {
    private readonly string folder;

    /// <summary>
    /// Grows across every AddTestStatus call; duplicate records are kept and each gets its own row.
    /// </summary>
    private readonly List<TestRunStatusInfo> statuses;

    public TestSetSummarySection(string folder) {
        statuses = new List<TestRunStatusInfo>();
        this.folder = folder;
    }

    public string Header { get; set; } = "Test Results";

    public void AddTestStatus(List<TestRunStatusInfo> testRuns) {
        statuses.AddRange(testRuns);
    }

    public void Build(ITestCaseReportBuilder builder) {
        var sb = builder.GetBuilder();

        builder.AddSubHeader(Header);
        var table = builder.AddTable();
        table.AddColumn("Name");
        table.AddColumn("Elapsed");
        table.AddColumn("Status");
        table.AddColumn("Address");
        table.AddColumn("Report");
        foreach (var status in statuses)
            if (status.status == ReportStatus.Unknown) {
                table.AddRow(builder.ItemFactory.CreateString(status.testName, sb),
                    builder.ItemFactory.CreateString(ReportUtils.PrintTimeSpan(status.elapsed), sb),
                    builder.ItemFactory.CreateString(status.status, sb),
                    builder.ItemFactory.CreateString(status.address, sb),
                    builder.ItemFactory.CreateString("", sb)
                );
            } else {
                // A non-blank path is linked as given; Build neither writes nor checks that file.
                var htmlFile = status.htmlFile;
                // Writes the report file here as a side effect of Build, so calling Build twice
                // writes a second file with a new time stamp.
                if (string.IsNullOrWhiteSpace(htmlFile)) {
                    // Invalid file name characters in the test name become "_", so a name like
                    // "a/b" still yields a file in this folder.
                    htmlFile = Path.Combine(folder, ReportUtils.GetHtmlReportFileName(status.testName));
                    File.WriteAllText(htmlFile, status.htmlReport);
                }

                table.AddRow(builder.ItemFactory.CreateString(status.testName, sb),
                    builder.ItemFactory.CreateString(ReportUtils.PrintTimeSpan(status.elapsed), sb),
                    builder.ItemFactory.CreateString(status.status, sb),
                    builder.ItemFactory.CreateString(status.address, sb),
                    builder.ItemFactory.CreateHyperlink("Report", Path.GetFileName(htmlFile) ?? "", sb)
                );
            }
    }
}
