/*
 * Creates report items for a chosen output format. Only HTML is supported, and with useHtml false
 * every method throws NotImplementedException. Each item keeps the StringBuilder passed in and
 * appends to it only when its Build runs. All items of one report must therefore share the
 * report's builder and be built in document order.
 */
using System;
using System.Text;
using Talvono.Core.Cs.Reporting.HtmlReport;

namespace Talvono.Core.Cs.Reporting;

public class ReportItemFactory(bool useHtml) {
    public bool UseHtml { get; } = useHtml;

    public IReportBreak CreateBreak(uint count, StringBuilder sb) {
        if (UseHtml)
            return HtmlBreak.Create(count, sb);

        throw new NotImplementedException();
    }

    public IReportHeader CreateHeader(string text, StringBuilder sb) {
        if (UseHtml)
            return HtmlHeader.Create(text, sb);

        throw new NotImplementedException();
    }

    public IReportOrderedList CreateOrderedList(StringBuilder sb) {
        if (UseHtml)
            return HtmlOrderedList.Create(sb);

        throw new NotImplementedException();
    }

    /// <summary>
    /// The default colour matches the default of HtmlParagraph.Create.
    /// </summary>
    public IReportParagraph CreateParagraph(StringBuilder sb, string foreground= "#132235") {
        if (UseHtml)
            return HtmlParagraph.Create(sb, foreground);

        throw new NotImplementedException();
    }

    public IReportPreformattedText CreatePreformattedText(string text, StringBuilder sb) {
        if (UseHtml)
            return HtmlPreformattedText.Create(text, sb);

        throw new NotImplementedException();
    }

    public IReportStringItem CreateString(string text, StringBuilder sb, string foreground = "") {
        if (UseHtml)
            return HtmlString.Create(text, sb, foreground);

        throw new NotImplementedException();
    }

    /// <summary>
    /// A null text shows the file name of href.
    /// </summary>
    public IReportHyperlinkItem CreateHyperlink(string text, string href, StringBuilder sb) {
        if (UseHtml)
            return HtmlHyperlink.Create(text, href, sb);

        throw new NotImplementedException();
    }

    public IReportSubHeader CreateSubHeader(string text, StringBuilder sb) {
        if (UseHtml)
            return HtmlSubHeader.Create(text, sb);

        throw new NotImplementedException();
    }

    public IReportTable CreateTable(StringBuilder sb) {
        if (UseHtml)
            return HtmlTable.Create(sb);

        throw new NotImplementedException();
    }

    public IReportUnorderedList CreateUnorderedList(StringBuilder sb) {
        if (UseHtml)
            return HtmlUnorderedList.Create(sb);

        throw new NotImplementedException();
    }

    /// <summary>
    /// Raw items are written unencoded, so they can carry markup such as RuleSection's status dots,
    /// and null becomes an encoded "&lt;null&gt;".
    /// </summary>
    internal IReportRawItem CreateRaw(object raw, StringBuilder sb) {
        if (UseHtml)
            return HtmlRaw.Create(raw, sb);

        throw new NotImplementedException();
    }
}
