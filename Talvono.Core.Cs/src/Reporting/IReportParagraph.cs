/*
 * Report item that holds other report items and carries a Foreground string.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportParagraph : IReportItemContainer, IReportItem
{
    string Foreground { get; }
}
