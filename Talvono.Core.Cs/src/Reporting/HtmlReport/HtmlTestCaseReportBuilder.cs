/*
 * Assembles an HTML test-case report in one StringBuilder that is shared with every item it
 * creates. The Add methods only create items through the factory, hand them that builder and queue
 * them. No item is written until Build runs them in insertion order. Callers are expected to run
 * Start, then Build, then End, and finally Write, so the head, content and closing tags land in
 * that order in the text.
 */
using System.Text;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public class HtmlTestCaseReportBuilder: ITestCaseReportBuilder
{
    /// <summary>
    /// Items in the order they were added; Build replays them in this order.
    /// </summary>
    private List<IReportItem> items = new List<IReportItem>();
    private StringBuilder sb = new StringBuilder();
    
    public ReportItemFactory ItemFactory { get; } = new(true);

    public void Build()
    {
        // Calling Build twice runs each item's Build again.
        foreach (IReportItem item in items)
            item.Build();
    }

    public void Start()
    {
        sb.AppendLine("<html>");
        sb.AppendLine("<head>");

        // In this interpolated verbatim string, doubled braces yield literal CSS braces and
        // doubled quotes yield quote marks. The #t01 rules apply only to a table with that id.
        string style = $@"
<style>
body {{
   font-family: ""Arial""
}}

h1 {{
   font-family: ""Arial Narrow"", ""Arial"";
   font-weight: normal;
   font-size: 24pt
}}

h2 {{
   color: #009DEC;
   font-family: ""Arial Narrow"", ""Arial"";
   font-weight: normal;
   font-size: 20pt
}}

table {{
  min-width:50%;
  width: 100%;
}}

table, th, td {{
  border: 0px solid gray;
  border-collapse: collapse;
}}

th, td {{
  font-size: 9.5pt;
  padding: 8px;
  text-align: left;
  word-wrap: break-word
}}

pre {{
    white-space: pre-wrap;       /* Since CSS 2.1 */
    white-space: -moz-pre-wrap;  /* Mozilla, since 1999 */
    white-space: -pre-wrap;      /* Opera 4-6 */
    white-space: -o-pre-wrap;    /* Opera 7 */
    word-wrap: break-word;       /* Internet Explorer 5.5+ */
    max-width: 1200px
}}

.reddot {{
  height: 15px;
  width: 15px;
  background-color: firebrick;
  border-radius: 50%;
  display: inline-block;
}}

.greendot {{
  height: 15px;
  width: 15px;
  background-color: green;
  border-radius: 50%;
  display: inline-block;
}}

.graydot {{
  height: 15px;
  width: 15px;
  background-color: gray;
  border-radius: 50%;
  display: inline-block;
}}

#t01 tr:nth-child(even) {{
  background-color: #E1E3E6;
}}

#t01 th {{
  background-color: #1D2939;
  color: white;
}}
</style>
";
        sb.AppendLine(style);
        
        sb.AppendLine("</head>");

        sb.AppendLine("<body>");
    }

    public Task Write(string targetFile)
    {
        // Writes the text appended so far, creating or overwriting the file; the caller awaits the
        // returned task.
        return File.WriteAllTextAsync(targetFile, sb.ToString());
    }

    public void End()
    {
        sb.AppendLine("</body>");
        sb.AppendLine("</html>");
    }
    
    public IReportHeader AddHeader(string text)
    {
        // The header is not rendered here; it is queued and returned so the caller can use it
        // before Build.
        var header = ItemFactory.CreateHeader(text, sb);
        items.Add(header);
        return header;
        
    }

    public IReportSubHeader AddSubHeader(string text)
    {
        var subHeader = ItemFactory.CreateSubHeader(text, sb);
        items.Add(subHeader);
        return subHeader;
    }

    public IReportBreak AddBreak(uint count)
    {
        var brk = ItemFactory.CreateBreak(count, sb);
        items.Add(brk);
        return brk;
    }

    public IReportTable AddTable()
    {
        var table = ItemFactory.CreateTable(sb);
        items.Add(table);
        return table;
    }

    public IReportPreformattedText AddPreformattedText(string text)
    {
        var textItem = ItemFactory.CreatePreformattedText(text, sb);
        items.Add(textItem);
        return textItem;
    }

    public IReportParagraph AddParagraph()
    {
        var p = ItemFactory.CreateParagraph(sb, "#132235");
        items.Add(p);
        return p;
    }

    public IReportOrderedList AddOrderedList()
    {
        var list = ItemFactory.CreateOrderedList(sb);
        items.Add(list);
        return list;
    }

    public IReportUnorderedList AddUnorderedList()
    {
        var list = ItemFactory.CreateUnorderedList(sb);
        items.Add(list);
        return list;
    }
    
    /// <summary>
    /// Text appended through this builder lands before any queued items, unless Build has already
    /// run.
    /// </summary>
    public StringBuilder GetBuilder()
    {
        return sb;
    }
}
