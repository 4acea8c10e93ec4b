/*
 * Immutable record of one test run's name, status, elapsed time, address and report locations.
 */
using System;

namespace Talvono.Core.Cs.Reporting.ReportBuilder;

public class TestRunStatusInfo {
    public readonly string address;
    public readonly string status;
    public readonly string testName;
    public readonly string htmlFile;
    public readonly string htmlReport;
    public readonly TimeSpan elapsed;

    /// <summary>
    /// Arguments come in a different order than the fields, with status second and htmlFile last.
    /// </summary>
    public TestRunStatusInfo(string testName, string status, TimeSpan elapsed, string address, string htmlReport,
        string htmlFile) {
        this.testName = testName;
        this.status = status;
        this.elapsed = elapsed;
        this.address = address;
        this.htmlReport = htmlReport;
        this.htmlFile = htmlFile;
    }
}
