/*
 * Header report item carrying its text, returned by AddHeader on the report builder.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportHeader : IReportItem
{
    string Text { get; }
}
