namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// Represents a report table
/// </summary>
public interface IReportTable : IReportItemContainer, IReportItem
{
    /// <summary>
    /// The number of columns
    /// </summary>
    int Columns { get; }

    /// <summary>
    /// The number of rows
    /// </summary>
    int Rows { get; }

    /// <summary>
    /// Adds a column for a given header
    /// </summary>
    /// <param name="header">The header name of the column</param>
    void AddColumn(string header);

    /// <summary>
    /// Adds a table row
    /// </summary>
    /// <param name="row">Items to add to the table</param>
    void AddRow(params IReportItem[] row);
}
