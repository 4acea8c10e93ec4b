using System.Collections.ObjectModel;
using Talvono.Core.Cs.Reporting;
using Talvono.Core.Cs.Reporting.ReportBuilder;
using Talvono.Grpc;

namespace Talvono.Reports;

/// <summary>
/// The test case report of a call kind. A client-streaming test writes a stream of requests and gets
/// one response, so it gets the unary report, whose request section shows what it wrote.
/// </summary>
public static class TestCaseReportFactory
{
	/// <summary>
	/// runInfo.TestResult: a FuncTestCallResult; config: the test's details and summary lines
	/// (BaseTestCaseReport's keys).
	/// </summary>
	public static ITestCaseReport Create(MethodType kind, ITestCaseRun.RunInfo runInfo,
		IFunctionalTestParameter testParameters, ReadOnlyDictionary<string, string> config,
		IHtmlReportVisualizer? reporter = null) =>
		kind switch
		{
			MethodType.ServerStreaming => new ServerStreamingTestCaseReport(runInfo, testParameters, config, reporter),
			MethodType.DuplexStreaming => new DuplexStreamingTestCaseReport(runInfo, testParameters, config, reporter),
			_ => new UnaryTestCaseReport(BaseTestCaseReport.TestOf(config), runInfo.Status,
				(FuncTestCallResult)runInfo.TestResult, runInfo.Error, testParameters, reporter, config),
		};
}
