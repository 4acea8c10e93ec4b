namespace Talvono.Core.Cs.Reporting.PdfReport;

/// <summary>
/// Convert currently returns without producing any output.
/// </summary>
public static class HtmlToPdf {
    public static void Convert(string html, string pdfFile) {
    }
}
