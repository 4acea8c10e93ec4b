using LiteDB;

namespace Talvono.Core.Cs.Licensing;

/// <summary>
/// Represents a context for T
/// </summary>
public interface IDatabaseContext<T> : IDisposable
{
    /// <summary>
    /// Get the collection of T
    /// </summary>
    ILiteCollection<T> GetCollection();
}
