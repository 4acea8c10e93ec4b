using System.Text;

namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// A finished report, where Generate returns its text and Show opens it in an
/// IHtmlReportVisualizer.
/// </summary>
public interface ITestCaseReport
{
    string Generate();

    Task Initialize();

    Task<IHtmlReportVisualizer> Show();
}

/// <summary>
/// Represents a test case report builder
/// </summary>
public interface ITestCaseReportBuilder
{
    /// <summary>
    /// Output accumulates in the StringBuilder from GetBuilder. Start and End bracket a build, and
    /// Write saves the result to targetFile.
    /// </summary>
    ReportItemFactory ItemFactory { get; }

    /// <summary>
    /// Add a break
    /// </summary>
    /// <param name="count">Used a multiplier; eg: 3 will be 3 break lines</param>
    IReportBreak AddBreak(uint count);

    /// <summary>
    /// Add a header
    /// </summary>
    /// <param name="text">The text of the header</param>
    IReportHeader AddHeader(string text);

    /// <summary>
    /// Add an ordered list
    /// </summary>
    IReportOrderedList AddOrderedList();

    /// <summary>
    /// Add a paragraph
    /// </summary>
    IReportParagraph AddParagraph();

    /// <summary>
    /// Add preformatted text
    /// </summary>
    /// <param name="text">The preformatted text</param>
    IReportPreformattedText AddPreformattedText(string text);

    /// <summary>
    /// Add a subheader
    /// </summary>
    IReportSubHeader AddSubHeader(string text);

    /// <summary>
    /// Add a table
    /// </summary>
    IReportTable AddTable();

    /// <summary>
    /// Add an unordered list
    /// </summary>
    IReportUnorderedList AddUnorderedList();

    /// <summary>
    /// Build the report
    /// </summary>
    void Build();

    /// <summary>
    /// End a report build
    /// </summary>
    void End();

    /// <summary>
    /// Get the string builder
    /// </summary>
    StringBuilder GetBuilder();

    /// <summary>
    /// Start a report build
    /// </summary>
    void Start();

    /// <summary>
    /// Write the report to a file
    /// </summary>
    /// <param name="targetFile">The target file to write to</param>
    Task Write(string targetFile);
}
