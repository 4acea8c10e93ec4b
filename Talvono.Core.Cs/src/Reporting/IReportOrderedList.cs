namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// A numbered list of items
/// </summary>
public interface IReportOrderedList : IReportItemContainer, IReportItem
{
}
