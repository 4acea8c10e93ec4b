/*
 * Enumerable collection that also exposes a size, indexed access by position and an IteratorBase
 * cursor.
 */
namespace Talvono.Core.Cs.Diff;

public interface IIterable<T> : IEnumerable<T>
{
    IteratorBase<T> iterator();

    int size();

    T get(int index);
}
