using Talvono.Core;
using Talvono.Core.Cs.Reporting;
using Talvono.Core.Cs.Reporting.ReportBuilder;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Reports;

namespace Talvono.Features;

/// <summary>
/// The HTML report of a test set run: the set's summary with a row per test (a test that did not run
/// is Unknown), then each test's own report, which its row links to. One file holds it all, so it
/// reads the same in a browser and as a PDF.
/// </summary>
public class TestSetReportFeature
{
    private readonly IOs _io;
    private readonly string _testSetFile;
    private readonly TestSetReport _report;
    private readonly List<(string anchor, ITestCaseReport report)> _testReports = [];

    /// <summary>
    /// tests: every test given to the run; results: those that ran.
    /// </summary>
    public TestSetReportFeature(IOs io, string testSetFile, TestSetDetails testSet, ClientConfig config,
        CallTestSetFeature.FuncTestArg[] tests, CallTestSetFeature.FuncTestResult[] results)
    {
        _io = io;
        _testSetFile = testSetFile;
        _report = new TestSetReport(FuncTestReportAdapter.TestSet(testSet), Folder, tests.Length);
        var statuses = new List<TestRunStatusInfo>();
        foreach (var test in tests)
        {
            if (results.FirstOrDefault(r => r.TestArg == test) is not { } result)
            {
                statuses.Add(new TestRunStatusInfo(test.Name, ReportStatus.Unknown, TimeSpan.Zero, config.Url, "", ""));
                continue;
            }

            var anchor = $"test-{_testReports.Count + 1}";
            var report = FuncTestReportAdapter.TestCaseReport(result, config);
            _testReports.Add((anchor, report));
            statuses.Add(new TestRunStatusInfo(test.Name, FuncTestReportAdapter.Status(result.Status), result.Elapsed,
                config.Url, report.Generate(), "#" + anchor));
        }

        _report.AddTestStatus(statuses);
    }

    private string Folder => Path.GetDirectoryName(Path.GetFullPath(_testSetFile))!;

    /// <summary>
    /// The report's HTML; the same text on every call.
    /// </summary>
    public string Generate()
    {
        var html = _report.Generate();
        var tests = string.Concat(_testReports.Select(t =>
            $"<div id=\"{t.anchor}\">\n<hr/>\n{Body(t.report.Generate())}</div>\n"));
        var end = html.LastIndexOf("</body>", StringComparison.Ordinal);
        return end < 0 ? html + tests : html.Insert(end, tests);
    }

    /// <summary>
    /// Writes the report beside the test set file, named after it and the time; gives its path.
    /// </summary>
    public string Write()
    {
        var name = $"{Path.GetFileNameWithoutExtension(_testSetFile)}-{DateTime.Now:yyyy-MM-dd_HHmmssff}_report";
        var file = Path.Combine(Folder, ReportUtils.MakeValidFileName(name + Ext.reportExt));
        _io.File.WriteAllText(file, Generate());
        return file;
    }

    private static string Body(string html)
    {
        var start = html.IndexOf("<body>", StringComparison.Ordinal);
        var end = html.LastIndexOf("</body>", StringComparison.Ordinal);
        return start < 0 || end < start ? html : html[(start + "<body>".Length)..end];
    }
}
