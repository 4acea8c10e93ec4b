/*
 * Report item holding a piece of text together with a Foreground string.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportStringItem : IReportItem
{
    string Foreground { get; }

    string Text { get; }
}
