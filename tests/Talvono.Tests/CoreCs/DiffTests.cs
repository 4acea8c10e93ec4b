/*
 * Compares two UTF-8 texts line by line with Diff and checks the sections it gives.
 */
using System.Text;
using Talvono.Core.Cs.Diff;

namespace Talvono.Tests.CoreCs;

public class DiffTests
{
    private static Diff Compare(string expected, string actual) =>
        new(new RawText(Encoding.UTF8.GetBytes(expected)), new RawText(Encoding.UTF8.GetBytes(actual)));

    [Fact]
    public void Gives_sections_for_added_removed_and_changed_lines()
    {
        // b against x is one Modified section, the unchanged c and d merge into one Same section
        // joined by "\n", and the extra e is Added with an empty TextA.
        var diff = Compare("a\nb\nc\nd\n", "a\nx\nc\nd\ne\n");
        var sections = diff.Sections.Select(s => (s.Status, s.TextA, s.TextB)).ToArray();

        Assert.True(diff.HasDifferences);
        Assert.Equal(new[]
        {
            (DiffStatus.Same, "a", "a"),
            (DiffStatus.Modified, "b", "x"),
            (DiffStatus.Same, "c\nd", "c\nd"),
            (DiffStatus.Added, "", "e")
        }, sections);

        var removed = Compare("a\nb\n", "a\n").Sections.Last();
        Assert.Equal((DiffStatus.Removed, "b", ""), (removed.Status, removed.TextA, removed.TextB));
    }
}
