using Talvono.Core.Cs.Reporting.ReportBuilder;

namespace Talvono.Reports;

public class TestSetReportTemplate
{
	/// <summary>
	/// The folder goes to the summary section, and the test set with its test count goes to the
	/// details section.
	/// </summary>
	public TestSetReportTemplate(ITestSet testSet, string folder, int testCount)
	{
		TestSetDetails = new(testSet, testCount);
		TestSetSummary = new(folder);
	}

	/// <summary>
	///     A structure containing the test set details
	/// </summary>
	public TestSetInfoSection TestSetDetails { get; }

	/// <summary>
	///     A structure containing the summary of the test runs
	/// </summary>
	public TestSetSummarySection TestSetSummary { get; }

	/// <summary>
	///     A structure containing the overall summary of the test runs
	/// </summary>
	public SummarySection Summary { get; } = GrpcReportTemplateUtils.GetDefaultSummarySection();

	public ReportTemplate GetReportTemplate()
	{
		return new ReportTemplate {
			Sections = [Summary, TestSetDetails, TestSetSummary]
		};
	}

	/// <summary>
	/// Only the runs section is updated here; the caller fills the Summary sub-items.
	/// </summary>
	public void AddTestStatus(List<TestRunStatusInfo> testRuns)
	{
		TestSetSummary.AddTestStatus(testRuns);
	}
}
