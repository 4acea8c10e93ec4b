/*
 * Preformatted report item holding its text, returned by AddPreformattedText on the builder.
 */
namespace Talvono.Core.Cs.Reporting;

public interface IReportPreformattedText : IReportItem
{
    string Text { get; }
}
