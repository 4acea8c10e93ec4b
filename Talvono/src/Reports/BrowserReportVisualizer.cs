using System.Diagnostics;
using Talvono.Core.Cs.Reporting;

namespace Talvono.Reports;

/// <summary>
/// Shows a report in the desktop's web browser: the HtmlFile, or the HtmlContent written to a
/// temporary file first.
/// </summary>
public class BrowserReportVisualizer : IHtmlReportVisualizer
{
	public string HtmlContent { get; set; } = "";

	public string HtmlFile { get; set; } = "";

	public string ReportTitle { get; set; } = "";

	public Task Initialize()
	{
		if (string.IsNullOrEmpty(HtmlFile))
		{
			HtmlFile = Path.Combine(Path.GetTempPath(), $"talvono-report-{Guid.NewGuid():N}.html");
			File.WriteAllText(HtmlFile, HtmlContent);
		}

		return Task.CompletedTask;
	}

	/// <summary>
	/// Opens the file with the desktop's handler of HTML files (xdg-open on Linux).
	/// </summary>
	public void Show()
	{
		using var _ = Process.Start(new ProcessStartInfo(HtmlFile) { UseShellExecute = true });
	}
}
