namespace Talvono.Core.Cs.Diff;

/// <summary>
/// Base for Java-style cursors returned by <see cref="IIterable{T}.iterator" />.
/// </summary>
public abstract class IteratorBase<T> : IIterator<T>
{
    public abstract bool hasNext();

    public abstract T next();

    public virtual void remove()
    {
        throw new NotSupportedException();
    }
}
