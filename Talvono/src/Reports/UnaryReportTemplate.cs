using Talvono.Core.Cs.Reporting.ReportBuilder;

namespace Talvono.Reports;

/// <summary>
///     A template that matches selected sections to be included in the report
/// </summary>
public class UnaryReportTemplate
{
	private readonly IFunctionalTest funcTest;


	/// <summary>
	/// Unlike the streaming templates, the test details section is built once here and reused by
	/// every GetReportTemplate call.
	/// </summary>
	public UnaryReportTemplate(IFunctionalTest funcTest)
	{
		this.funcTest = funcTest;
		TestCaseDetails = new(this.funcTest);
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
	///     A structure containing the overall summary of the test(s)
	/// </summary>
	public SummarySection Summary { get; } = GrpcReportTemplateUtils.GetDefaultSummarySection();

	/// <summary>
	///     A structure containing the overall test case details
	/// </summary>
	public TestCaseInfoSection TestCaseDetails { get; }

	/// <summary>
	///     Get the default report template
	/// </summary>
	/// <returns></returns>
	public ReportTemplate GetReportTemplate()
	{
		// A unary report has no stream sections: it lists summary, details, request, response,
		// comparison and response rules, in that order.
		return new ReportTemplate {
			Sections = [
				Summary, TestCaseDetails, RequestSection, ResponseSection, ResponseComparison, ResponseRulesSection
			]
		};
	}
}
