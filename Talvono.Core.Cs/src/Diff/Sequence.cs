/*
 * Indexed sequence whose elements are compared by position; RawText implements it over lines and
 * shifts indices past its header sentinel.
 */
namespace Talvono.Core.Cs.Diff;

public interface Sequence
{
    int size();

    bool equals(int thisIdx, Sequence other, int otherIdx);
}
