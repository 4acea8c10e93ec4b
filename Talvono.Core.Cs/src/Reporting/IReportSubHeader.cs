/*
 * Subheader report item carrying its text, returned by AddSubHeader on the builder.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportSubHeader : IReportItem
{
    string Text { get; }
}
