namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// A bulleted list of items
/// </summary>
public interface IReportUnorderedList : IReportItemContainer, IReportItem
{
}
