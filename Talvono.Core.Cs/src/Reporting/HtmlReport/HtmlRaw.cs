using System.Text;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

/// <summary>
/// Output without HTML encoding; callers must pass well-formed markup.
/// </summary>
public class HtmlRaw  : IReportRawItem {
    private StringBuilder builder;

    public object Raw { get; set; }

    public static HtmlRaw Create(object raw, StringBuilder sb) {
        // Null is shown as "<null>", encoded since Build appends Raw as it is.
        raw = raw == null ? "&lt;null&gt;" : raw.ToString();
        return new HtmlRaw { Raw = raw, builder = sb };
    }

    public void Build() {
        builder.Append(Raw.ToString());
    }
}
