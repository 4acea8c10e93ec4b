/*
 * Builds a test set report. AddTestStatus writes the name and current date into the summary,
 * passes the runs to the template and counts runs per status. Generate turns those counts into one
 * status line and renders the template with it.
 */
using System.Linq;
using Talvono.Core.Cs;
using Talvono.Core.Cs.Reporting.ReportBuilder;

namespace Talvono.Reports;

public class TestSetReport
{
	private readonly Dictionary<string, int> statusSummary;
	private readonly ITestSet testSet;
	private readonly TestSetReportTemplate template;

	public TestSetReport(ITestSet testSet, string folder, int testCount)
	{
		this.testSet = testSet;
		template = new(testSet, folder, testCount);
		statusSummary = new();
	}

	public void AddTestStatus(List<TestRunStatusInfo> testRuns)
	{
		//Set the summary information
		template.Summary.SubItems.Add("Name", testSet.Name);
		template.Summary.SubItems.Add("Date", DateTime.Now.ToString("f"));

		//Add to the test set
		template.AddTestStatus(testRuns);

		//Add to status summary
		foreach (var s in testRuns)
		{
			if (!statusSummary.ContainsKey(s.status))
				statusSummary.Add(s.status, 0);

			// Counts runs per status: statuses Passed, Passed, Failed give Passed 2 and Failed 1.
			statusSummary[s.status] += 1;
		}
	}

	public string Generate()
	{
		var reportTemplate = template.GetReportTemplate();
		// Each status becomes "status: count", joined with commas and no space, for example
		// "Passed: 2,Failed: 1".
		var status = statusSummary.Select(k => $"{k.Key}: {k.Value}")
			.Then(i => string.Join(",", i.ToArray()));

		if (reportTemplate is not null)
		{
			reportTemplate.Build(status);
			return reportTemplate.GetBuilder().ToString();
		}

		return "";
	}

	public Task Initialize()
	{
		return Task.CompletedTask;
	}
}
