namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// A html report visualizer
/// </summary>
public interface IHtmlReportVisualizer
{
    /// <summary>
    /// The report is held either inline as HtmlContent or as a path in HtmlFile.
    /// </summary>
    string HtmlContent { get; set; }

    string HtmlFile { get; set; }

    string ReportTitle { get; set; }

    /// <summary>
    /// Initialize the visualizer
    /// </summary>
    Task Initialize();

    /// <summary>
    /// Show the report
    /// </summary>
    void Show();
}
