namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// Marks an item that can be added to a <see cref="ITestCaseReportBuilder" />.
/// </summary>
public interface IReportItem
{
    /// <summary>
    /// Writes this item's output and is invoked as part of building the report.
    /// </summary>
    void Build();
}

/// <summary>
/// An item that contains other items
/// </summary>
public interface IReportItemContainer : IReportItem
{
    IEnumerable<IReportItem> Items { get; }

    void Add(params IReportItem[] items);

    void Remove(params IReportItem[] items);
}
