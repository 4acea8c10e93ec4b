namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// Marks the item as raw
/// </summary>
public interface IReportRawItem : IReportItem
{
    /// <summary>
    /// Untyped payload, so whatever renders it must know its actual type.
    /// </summary>
    object Raw { get; set; }
}
