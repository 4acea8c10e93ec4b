namespace Talvono.Core.Cs.Diff;

/// <summary>
/// Line-based diff sequence over raw bytes. Public line i is stored at index i + 1, since both
/// tables keep a sentinel entry at each end.
/// </summary>
public class RawText : Sequence
{
    private readonly byte[] content;

    private readonly IntList lines;

    private readonly IntList hashes;

    public byte[] Content => content;

    public IntList LineStartIndices => lines;

    /// <summary>
    /// Create a new sequence from a single block of memory.
    /// <para/>
    /// The memory block is treated as a sequence of lines by scanning through it
    /// and finding '\n' line feed characters which designate the end of a line. This
    /// ensures that the lines sequence can easily cover the entire memory block, so
    /// no data within it is inaccessible.
    /// </summary>
    public RawText(byte[] input)
    {
        // The array is kept by reference, not copied, so changing it later makes the line and hash
        // tables stale.
        content = input;

        lines = RawParseUtils.lineMap(content, 0, content.Length);
        hashes = computeHashes();
    }

    public RawText(FileInfo file) : this(File.ReadAllBytes(file.FullName))
    {
    }

    /// <inheritdoc />
    public int size()
    {
        // Do not count the trailing empty array we use for the sentinel.
        return lines.size() - 2;
    }

    /// <inheritdoc />
    public bool equals(int thisIdx, Sequence other, int otherIdx)
    {
        // Skips the header sentinel. Throws InvalidCastException unless other is also a RawText.
        return equals(this, thisIdx + 1, (RawText)other, otherIdx + 1);
    }

    private static bool equals(RawText a, int ai, RawText b, int bi)
    {
        // Differing hashes prove the lines differ, but equal hashes still need the byte check
        // below.
        if (a.hashes.get(ai) != b.hashes.get(bi))
        {
            return false;
        }

        var as_ = a.lines.get(ai);
        var bs_ = b.lines.get(bi);
        var ae = a.lines.get(ai + 1);
        var be = b.lines.get(bi + 1);
        if (ae - as_ != be - bs_)
        {
            return false;
        }

        for (; as_ < ae; as_++, bs_++)
        {
            if (a.content[as_] != b.content[bs_])
            {
                return false;
            }
        }

        return true;
    }

    public void writeLine(Stream @out, int i)
    {
        // A line runs up to the next line's start, so it includes its '\n', which is not written.
        var start = lines.get(i + 1);
        var end = lines.get(i + 2);
        if (content[end - 1] == '\n')
        {
            end -= 1;
        }

#pragma warning disable EA0016
#pragma warning disable SF0016
        @out.Write(content, start, end - start);
#pragma warning restore SF0016
#pragma warning restore EA0016
    }

    public bool isMissingNewlineAtEnd()
    {
        var end = lines.get(lines.size() - 1);
        if (end == 0)
        {
            /* Empty file. */
            return true;
        }

        return content[end - 1] != '\n';
    }

    private IntList computeHashes()
    {
        var hashes = new IntList(lines.size());
        hashes.add(0); // 0 at start for header sentinel

        // Keeps the hashes aligned with the line table, with the first and last entries left as
        // sentinels.
        for (var i = 1; i < lines.size() - 1; i++)
        {
            var ptr = lines.get(i);
            var end = lines.get(i + 1);
            hashes.add(HashLine(content, ptr, end));
        }

        hashes.add(0); // 0 at end for footer sentinel
        return hashes;
    }

    private static int HashLine(byte[] raw, int ptr, int end)
    {
        // Unchecked arithmetic, so overflow wraps. '&' binds tighter than '^'. An empty line
        // hashes to 5381, and "a" gives (5381 << 5) ^ 97 = 172225.
        var hash = 5381;
        for (; ptr < end; ptr++)
        {
            hash = (hash << 5) ^ raw[ptr] & 0xff;
        }

        return hash;
    }
}
