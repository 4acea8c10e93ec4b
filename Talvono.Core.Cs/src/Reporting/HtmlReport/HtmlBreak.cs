/*
 * Writes a run of line breaks into a shared StringBuilder when built.
 */
namespace Talvono.Core.Cs.Reporting.HtmlReport;

using System.Text;

public class HtmlBreak : IReportBreak {
    private StringBuilder builder;
    
    public uint Count { get; private set; }

    public static IReportBreak Create(uint count, StringBuilder sb) {
        return new HtmlBreak { Count = count, builder = sb };
    }

    /// <summary>
    /// Count 3 appends three "&lt;br/&gt;" lines, and Count 0 appends nothing.
    /// </summary>
    public void Build() {
        for (var i = 1; i <= Count; i++)
            builder.AppendLine("<br/>");
    }
}
