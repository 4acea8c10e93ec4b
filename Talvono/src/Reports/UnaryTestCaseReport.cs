/*
 * Builds the report for a unary test case from a result, an error and the request parameters. The
 * constructor creates a template at once. Initialize replaces it only when a config was given,
 * after loading that config through the base class, so GetReportTemplate finds a template either
 * way. GetReportTemplate writes summary items, the request, the response, the diff and rule
 * results into the template, then lets an error replace the response section.
 */
using System.Collections.ObjectModel;
using Talvono.Core.Cs.Reporting;
using Talvono.Core.Cs.Reporting.ReportBuilder;
using static Talvono.Core.Cs.Reporting.ReportBuilder.ReportUtils;

namespace Talvono.Reports;

/// <summary>
///   Unary test case report
/// </summary>
public class UnaryTestCaseReport : BaseTestCaseReport
{
	private ReadOnlyDictionary<string, string> config;
	private UnaryReportTemplate? template;

	public UnaryTestCaseReport(IFunctionalTest test,
		string testStatus,
		FuncTestCallResult testResult,
		Exception? error,
		IFunctionalTestParameter testParameters,
		IHtmlReportVisualizer? reporter = null,
		ReadOnlyDictionary<string, string>? config = null) : base(testStatus, testResult, error, testParameters, reporter)
	{
		template = new(test);
		this.config = config;
	}

	public override async Task Initialize()
	{
		// Unlike the streaming reports there is no once-only guard: each call with a config
		// reloads it and builds a fresh template.
		if (config is not null)
		{
			await Initialize(config);
			template = new UnaryReportTemplate(test);
		}
	}

	protected override ReportTemplate? GetReportTemplate()
	{
		if (testResult is not null)
		{
			foreach (var b in summaryItems)
			{
				template.Summary.SubItems.Add(b.Key, b.Value);
			}

			template.RequestSection.Message = testParameters.Request;
			template.ResponseSection.Message = testResult.ActualResponse;

			if (testResult.CompareActualVersusExpected)
			{
				//Add diff comparison sections to the template
				UpdateComparisonSection(template.ResponseComparison, testResult.ResponseDiff);
			}

			//Add validation results
			UpdateResponseRulesSection(template.ResponseRulesSection, testResult.ValidationRuleResultsForResponse,
				testResult.ValidationRulesForResponse);
		}

		// The error check comes last so its text replaces any response written above.
		if (error is not null)
		{
			template.ResponseSection.Header = "Error";
			template.ResponseSection.Message = error.ToString();
		}

		return template.GetReportTemplate();
	}
}
