namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// A functional test as shown in a test case report
/// </summary>
public interface IFunctionalTest : ITestInfo
{
}
