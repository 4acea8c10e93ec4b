namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// A report building section
/// </summary>
public interface IReportSection
{
    /// <summary>
    /// Build the section
    /// </summary>
    void Build(ITestCaseReportBuilder builder);
}
