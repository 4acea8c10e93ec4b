namespace Talvono.Core.Cs.Diff;

public static class RawParseUtils
{
    /// <summary>
    /// Line table of buf between ptr and end: a header sentinel, the start of every line, then end.
    /// </summary>
    public static IntList lineMap(byte[] buf, int ptr, int end)
    {
        var map = new IntList((end - ptr) / 36 + 2);
        map.add(int.MinValue);
        for (var start = ptr; start < end; start++)
        {
            map.add(start);
            while (start < end && buf[start] != '\n')
            {
                start++;
            }
        }

        map.add(end);
        return map;
    }
}
