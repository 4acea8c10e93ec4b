namespace Talvono.Reports;

/// <summary>
/// This static class declares no members, so nothing can be called on it.
/// </summary>
public static class TestCaseReportFactory
{
}
