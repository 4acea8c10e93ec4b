/*
 * Cursor over elements, stepped with hasNext and next, plus a remove operation.
 */
namespace Talvono.Core.Cs.Diff;

public interface IIterator<T>
{
    bool hasNext();

    T next();

    void remove();
}
