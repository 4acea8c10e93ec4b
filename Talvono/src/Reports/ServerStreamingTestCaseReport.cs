/*
 * Builds the report for a server streaming test case. Initialize loads the stored config through
 * the base class and creates the template, and it must precede GetReportTemplate, which reads that
 * template. GetReportTemplate copies summary items, the request, the response, stream diffs and
 * rule results into the template, then lets an error take over the response section.
 */
using System.Collections.ObjectModel;
using Talvono.Core.Cs.Reporting;
using Talvono.Core.Cs.Reporting.ReportBuilder;
using static Talvono.Core.Cs.Reporting.ReportBuilder.ReportUtils;

namespace Talvono.Reports;

/// <summary>
///   Server streaming test case report
/// </summary>
public class ServerStreamingTestCaseReport : BaseTestCaseReport
{
	private ReadOnlyDictionary<string, string> config;
	private ServerStreamingReportTemplate? template;

	/// <summary>
	/// The run's result is cast to FuncTestCallResult, so a non-null result of any other type throws
	/// InvalidCastException here.
	/// </summary>
	public ServerStreamingTestCaseReport(ITestCaseRun.RunInfo runInfo,
		IFunctionalTestParameter testParameters,
		ReadOnlyDictionary<string, string> config, IHtmlReportVisualizer? reporter = null) : base(runInfo.Status, new(),
		(FuncTestCallResult)runInfo.TestResult, runInfo.Error, testParameters, reporter)
	{
		this.config = config;
	}

	public override async Task Initialize()
	{
		// Only the first call does work: later calls see a template and return. Building the
		// template after Initialize(config) hands it the test that the base call leaves behind.
		if (template is null)
		{
			await Initialize(config);
			template = new ServerStreamingReportTemplate(test);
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

			// When no comparison is requested, the response and stream comparison sections stay as
			// their empty defaults.
			if (testResult.CompareActualVersusExpected)
			{
				//Add Response diff comparison sections to the template
				UpdateComparisonSection(template.ResponseComparison, testResult.ResponseDiff);
				UpdateComparisonSection(template.ResponseStreamComparison, testResult.ResponseStreamDiff);
			}

			//Add validation results
			UpdateResponseRulesSection(template.ResponseRulesSection, testResult.ValidationRuleResultsForResponse,
				testResult.ValidationRulesForResponse);

			UpdateResponseRulesSection(template.ResponseStreamRulesSection,
				testResult.ValidationRuleResultsForResponseStream,
				testResult.ValidationRulesForResponseStream);
		}

		// Checked after the result so that an error's text wins the response section, whose header
		// becomes "Error".
		if (error is not null)
		{
			template.ResponseSection.Header = "Error";
			template.ResponseSection.Message = error.ToString();
		}

		return template.GetReportTemplate();
	}
}
