using Talvono.Core.Cs.Reporting.ReportBuilder;

namespace Talvono.Reports;

/// <summary>
///     A template that matches selected sections to be included in the report
/// </summary>
public class ServerStreamingReportTemplate
{
	/// <summary>
	/// Kept so that every read of TestCaseDetails builds a new info section from this test.
	/// </summary>
	private readonly IFunctionalTest funcTest;

	public ServerStreamingReportTemplate(IFunctionalTest funcTest)
	{
		this.funcTest = funcTest;
	}

	/// <summary>
	///     The test request
	/// </summary>
	public PreformattedSection RequestSection { get; } = new() {
		Header = "Request"
	};

	/// <summary>
	///     Expected and actual response section
	/// </summary>
	public ComparisonSection ResponseComparison { get; } = GrpcReportTemplateUtils.GetDefaultResponseComparisonSection();

	/// <summary>
	///     A structure containing all the rules that were created for
	///     the response validation and the results of the execution of
	///     the rules against the response
	/// </summary>
	public RuleSection ResponseRulesSection { get; } = GrpcReportTemplateUtils.GetDefaultRuleSection();

	/// <summary>
	///     The actual Response
	/// </summary>
	public PreformattedSection ResponseSection { get; } = new() {
		Header = "Response"
	};

	/// <summary>
	///     Expected and actual response stream section
	/// </summary>
	public ComparisonSection ResponseStreamComparison { get; } =
		GrpcReportTemplateUtils.GetDefaultResponseStreamComparisonSection();

	/// <summary>
	///     A structure containing all the rules that were created for
	///     the response stream validation and the results of the execution of
	///     the rules against the response stream
	/// </summary>
	public RuleSection ResponseStreamRulesSection { get; } = GrpcReportTemplateUtils.GetDefaultRuleSection();

	/// <summary>
	///     A structure containing the overall summary of the test(s)
	/// </summary>
	public SummarySection Summary { get; } = GrpcReportTemplateUtils.GetDefaultSummarySection();

	/// <summary>
	///     A structure containing the overall test case details
	/// </summary>
	public TestCaseInfoSection TestCaseDetails => new(funcTest);

	/// <summary>
	///     Get the default report template
	/// </summary>
	/// <returns></returns>
	public ReportTemplate GetReportTemplate()
	{
		// Both rule sections come from the same factory with the same default header, so this one
		// is renamed to tell the stream rules apart from the response rules.
		ResponseStreamRulesSection.Header = "Rules Execution Status (response stream)";
		// Sections appear in this order in the report: summary and test details, then request and
		// response, then both comparisons, then both rule sets.
		return new ReportTemplate {
			Sections = [
				Summary, TestCaseDetails, RequestSection, ResponseSection, ResponseComparison, ResponseStreamComparison,
				ResponseRulesSection, ResponseStreamRulesSection
			]
		};
	}
}
