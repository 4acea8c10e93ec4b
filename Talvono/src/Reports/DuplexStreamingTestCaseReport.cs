/*
 * Builds the report for a duplex streaming test case. The constructor keeps the run's status,
 * result and error along with the config. Initialize loads that config through the base class once
 * and then creates the template. GetReportTemplate fills the template from the result or the error
 * and returns its sections. Initialize must run first, because the template is null until it does.
 */
using System.Collections.ObjectModel;
using Talvono.Core.Cs.Reporting;
using Talvono.Core.Cs.Reporting.ReportBuilder;
using static Talvono.Core.Cs.Reporting.ReportBuilder.ReportUtils;

namespace Talvono.Reports;

/// <summary>
///   Duplex streaming test case report
/// </summary>
public class DuplexStreamingTestCaseReport : BaseTestCaseReport
{
	private ReadOnlyDictionary<string, string> config;
	private DuplexReportTemplate? duplexTemplate;

	/// <summary>
	/// The run's result is cast to FuncTestCallResult, so a non-null result of any other type throws
	/// InvalidCastException here.
	/// </summary>
	public DuplexStreamingTestCaseReport(ITestCaseRun.RunInfo runInfo,
		IFunctionalTestParameter testParameters,
		ReadOnlyDictionary<string, string> config, IHtmlReportVisualizer? reporter = null) : base(runInfo.Status, new(),
		(FuncTestCallResult)runInfo.TestResult, runInfo.Error, testParameters, reporter)
	{
		this.config = config;
	}

	public override async Task Initialize()
	{
		// The null check turns repeated calls into no-ops. The template is built after the base
		// Initialize(config), so it receives the test as that call leaves it.
		if (duplexTemplate is null)
		{
			await Initialize(config);
			duplexTemplate = new DuplexReportTemplate(test);
		}
	}

	protected override ReportTemplate? GetReportTemplate()
	{
		if (testResult is not null)
		{
			foreach (var b in summaryItems)
			{
				duplexTemplate.Summary.SubItems.Add(b.Key, b.Value);
			}

			duplexTemplate.RequestSection.Message = testParameters.Request;
			duplexTemplate.ResponseSection.Message = testResult.ActualResponse;

			// Diffs are added only when the result asks for a comparison. Otherwise both
			// comparison sections keep their empty defaults.
			if (testResult.CompareActualVersusExpected)
			{
				//Add Response diff comparison sections to the template
				UpdateComparisonSection(duplexTemplate.ResponseComparison, testResult.ResponseDiff);
				UpdateComparisonSection(duplexTemplate.ResponseStreamComparison, testResult.ResponseStreamDiff);
			}

			//Add validation results
			UpdateResponseRulesSection(duplexTemplate.ResponseRulesSection, testResult.ValidationRuleResultsForResponse,
				testResult.ValidationRulesForResponse);

			UpdateResponseRulesSection(duplexTemplate.ResponseStreamRulesSection,
				testResult.ValidationRuleResultsForResponseStream,
				testResult.ValidationRulesForResponseStream);
		}

		// An error renames the response section to "Error" and replaces its message, even when a
		// result was written above.
		if (error is not null)
		{
			duplexTemplate.ResponseSection.Header = "Error";
			duplexTemplate.ResponseSection.Message = error.ToString();
		}

		return duplexTemplate.GetReportTemplate();
	}
}
