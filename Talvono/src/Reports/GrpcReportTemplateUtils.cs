/*
 * Factories for the sections the gRPC report templates start from. Each call returns a new section
 * with a fixed header and an empty collection, so no two templates share a section instance.
 */
using Talvono.Core.Cs.Reporting.ReportBuilder;

namespace Talvono.Reports;

public static class GrpcReportTemplateUtils
{
	public static ComparisonSection GetDefaultResponseComparisonSection()
	{
		return new ComparisonSection {
			Header = "Response Comparison",
			ExpectedActualPairs = []
		};
	}

	public static ComparisonSection GetDefaultResponseStreamComparisonSection()
	{
		return new ComparisonSection {
			Header = "Response Stream Comparison",
			ExpectedActualPairs = []
		};
	}

	/// <summary>
	/// Templates holding two rule sections rename the second one's header themselves.
	/// </summary>
	public static RuleSection GetDefaultRuleSection()
	{
		return new RuleSection {
			Header = "Rule Execution Status",
			RuleResults = []
		};
	}

	public static SummarySection GetDefaultSummarySection()
	{
		return new SummarySection {
			Header = "Overall summary",
			SubItems = new()
		};
	}
}
