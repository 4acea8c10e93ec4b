/*
 * Report item pairing a link target in Href with its Text.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportHyperlinkItem : IReportItem
{
    string Href { get; }

    string Text { get; }
}
