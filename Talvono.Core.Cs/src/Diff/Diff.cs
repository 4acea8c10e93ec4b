/*
 * Builds a line diff of two texts. A longest-common-subsequence table is filled from the ends
 * backwards, then walked forwards, with matching lines gathered in one list and unmatched lines in
 * two others. Each list is flushed into a section when a run of the other kind starts, so sections
 * follow text order and equal and changed runs alternate.
 */
using System.Text;

namespace Talvono.Core.Cs.Diff;

/// <summary>
/// Line diff of a (expected) against b (actual), grouped into sections of equal and changed lines.
/// </summary>
public class Diff
{
    private readonly List<DiffSection> _sections = new();

    public Diff(RawText a, RawText b)
    {
        int n = a.size(), m = b.size();
        // lcs[i, j]: length of the longest common subsequence of a[i..] and b[j..].
        var lcs = new int[n + 1, m + 1];
        for (var i = n - 1; i >= 0; i--)
        for (var j = m - 1; j >= 0; j--)
            lcs[i, j] = a.equals(i, b, j) ? lcs[i + 1, j + 1] + 1 : Math.Max(lcs[i + 1, j], lcs[i, j + 1]);

        var same = new List<int>();
        List<int> onlyA = new(), onlyB = new();
        int x = 0, y = 0;
        while (x < n || y < m)
        {
            if (x < n && y < m && a.equals(x, b, y))
            {
                // Closes any pending change before an equal line joins the current run.
                AddChanged(a, b, onlyA, onlyB);
                same.Add(x++);
                y++;
            }
            else
            {
                AddSame(a, same);
                // On a tie, skipping a line of b wins. E.g. a = [x], b = [y]: both table entries
                // are 0, so y goes to onlyB, then x goes to onlyA, giving one Modified section.
                if (y < m && (x == n || lcs[x, y + 1] >= lcs[x + 1, y]))
                    onlyB.Add(y++);
                else
                    onlyA.Add(x++);
            }
        }

        AddSame(a, same);
        AddChanged(a, b, onlyA, onlyB);
    }

    public IEnumerable<DiffSection> Sections => _sections;

    public bool HasDifferences => _sections.Any(s => s.Status != DiffStatus.Same);

    private void AddSame(RawText a, List<int> lines)
    {
        if (lines.Count == 0) return;
        var text = Text(a, lines);
        _sections.Add(new DiffSection { Status = DiffStatus.Same, TextA = text, TextB = text });
        lines.Clear();
    }

    private void AddChanged(RawText a, RawText b, List<int> onlyA, List<int> onlyB)
    {
        if (onlyA.Count == 0 && onlyB.Count == 0) return;
        var status = onlyA.Count == 0 ? DiffStatus.Added : onlyB.Count == 0 ? DiffStatus.Removed : DiffStatus.Modified;
        _sections.Add(new DiffSection { Status = status, TextA = Text(a, onlyA), TextB = Text(b, onlyB) });
        onlyA.Clear();
        onlyB.Clear();
    }

    private static string Text(RawText text, List<int> lines)
    {
        var ms = new MemoryStream();
        foreach (var line in lines)
        {
            // Lines are joined with \n, with none after the last.
            if (ms.Length > 0) ms.WriteByte((byte)'\n');
            text.writeLine(ms, line);
        }

        return Encoding.UTF8.GetString(ms.ToArray());
    }
}
