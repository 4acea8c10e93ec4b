/*
 * A list of ints in an array that doubles when full, so adds are amortised constant time; get
 * checks the index against the count, not the capacity.
 */
namespace Talvono.Core.Cs.Diff;

/// <summary>
/// A growable list of ints.
/// </summary>
public class IntList
{
    private int[] _entries;

    private int _count;

    public IntList(int capacity)
    {
        // At least one slot, so doubling from a capacity of zero still grows.
        _entries = new int[Math.Max(capacity, 1)];
    }

    public int size()
    {
        return _count;
    }

    public int get(int index)
    {
        if (index < 0 || index >= _count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        return _entries[index];
    }

    public void add(int value)
    {
        if (_count == _entries.Length)
        {
            Array.Resize(ref _entries, _entries.Length * 2);
        }

        _entries[_count++] = value;
    }
}
