/*
 * Line-break report item, returned by AddBreak on ITestCaseReportBuilder.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportBreak : IReportItem
{
    /// <summary>
    /// Multiplier for breaks; AddBreak documents that 3 gives three break lines.
    /// </summary>
    uint Count { get; }
}
