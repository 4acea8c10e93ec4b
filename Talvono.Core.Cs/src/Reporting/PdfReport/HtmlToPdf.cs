using System.Diagnostics;
using Talvono.Core;

namespace Talvono.Core.Cs.Reporting.PdfReport;

/// <summary>
/// Prints HTML to a PDF file with headless Chromium, found at the ChromiumPath of the app's settings.
/// </summary>
public static class HtmlToPdf {
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(90);

    /// <summary>
    /// Writes html as pdfFile (replacing it). Throws when Chromium cannot be started or writes no PDF.
    /// </summary>
    public static void Convert(string html, string pdfFile) {
        var chromium = AppSettings.get(LocalOs.Instance, AppSettings.chromiumPathKey);
        var work = Directory.CreateTempSubdirectory("talvono-pdf-").FullName;
        try {
            var page = Path.Combine(work, "report.html");
            File.WriteAllText(page, html);
            var target = Path.GetFullPath(pdfFile);
            File.Delete(target);

            var start = new ProcessStartInfo(chromium) {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            foreach (var arg in (string[]) [
                         "--headless", "--no-sandbox", "--disable-gpu", "--no-first-run",
                         "--disable-background-networking", "--disable-component-update", "--disable-sync",
                         "--no-pdf-header-footer", $"--user-data-dir={Path.Combine(work, "profile")}",
                         $"--print-to-pdf={target}", new Uri(page).AbsoluteUri
                     ])
                start.ArgumentList.Add(arg);

            using var process = Process.Start(start) ?? throw new InvalidOperationException($"{chromium} did not start");
            var errors = process.StandardError.ReadToEndAsync();
            _ = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(Timeout)) {
                process.Kill(true);
                throw new TimeoutException($"{chromium} wrote no PDF within {Timeout.TotalSeconds} s");
            }

            if (!File.Exists(target) || new FileInfo(target).Length == 0)
                throw new IOException($"{chromium} wrote no PDF (exit code {process.ExitCode}): " +
                                      (errors.Wait(TimeSpan.FromSeconds(5)) ? errors.Result.Trim().Split('\n')[^1] : ""));
        } catch (System.ComponentModel.Win32Exception e) {
            throw new InvalidOperationException(
                $"Chromium could not be started from {chromium} (the {AppSettings.chromiumPathKey} setting): {e.Message}", e);
        } finally {
            try {
                Directory.Delete(work, true);
            } catch (IOException) {
                // A helper process of Chromium that is still ending may hold its profile a moment longer.
            }
        }
    }
}
