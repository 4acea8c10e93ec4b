using System.Linq.Expressions;

namespace Talvono.Core.Cs.Licensing;

/// <summary>
/// Represents a context for CRUD on T
/// </summary>
public interface IDatabase : IDisposable
{
    /// <summary>
    /// Whether caching is enabled or not
    /// </summary>
    bool EnableCaching { get; set; }

    /// <summary>
    /// The count of a given T
    /// </summary>
    /// <param name="filter">A filter</param>
    /// <typeparam name="T">The type of dto</typeparam>
    int Count<T>(Expression<Func<T, bool>> filter = null) where T : IStoredEntity;

    /// <summary>
    /// Create a new file entry
    /// </summary>
    DbFile CreateDbFile(string package, string hostAndPort);

    /// <summary>
    /// Delete a given T
    /// </summary>
    /// <param name="id">The id of above </param>
    /// <typeparam name="T">The dto</typeparam>
    bool Delete<T>(long id) where T : IStoredEntity;

    /// <summary>
    /// Delete by a filter
    /// </summary>
    int DeleteBy<T>(Expression<Func<T, bool>> filter) where T : IStoredEntity;

    /// <summary>
    /// Find a list of given Ts by a filter
    /// </summary>
    /// <param name="filter">The filter</param>
    /// <param name="includeDeleted">Include deleted entries</param>
    /// <typeparam name="T">The dto</typeparam>
    IEnumerable<T> FindBy<T>(Expression<Func<T, bool>> filter, bool includeDeleted = false) where T : IStoredEntity;

    /// <summary>
    /// Find a given T by its id
    /// </summary>
    /// <param name="id">The id of the T</param>
    /// <typeparam name="T">The dto</typeparam>
    T FindById<T>(long id) where T : IStoredEntity;

    /// <summary>
    /// Get all elements of a type T (Note: can be slow if the underlying storage has lots of stuff)
    /// </summary>
    /// <param name="top">The max number of 'things' to return</param>
    /// <param name="includeDeleted">Include deleted entries</param>
    /// <typeparam name="T">The type of dto</typeparam>
    IEnumerable<T> GetAll<T>(int top = 0, bool includeDeleted = false) where T : IStoredEntity;

    /// <summary>
    /// The last entry by id
    /// </summary>
    /// <param name="includeDeleted">Include deleted entries</param>
    /// <typeparam name="T">The dto</typeparam>
    T Last<T>(bool includeDeleted = false) where T : IStoredEntity;

    /// <summary>
    /// Save a given T
    /// </summary>
    /// <param name="dto">The T to save</param>
    /// <param name="copy">A copy function</param>
    /// <typeparam name="T">The type to save</typeparam>
    long Save<T>(T dto, Action<T, T> copy) where T : IStoredEntity;

    /// <summary>
    /// Search by a term
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="searchTags">Whether to search tags or not</param>
    /// <param name="count">Top cnt</param>
    /// <param name="includeDeleted">Include deleted entries</param>
    /// <typeparam name="T">Dto type</typeparam>
    IEnumerable<T> Search<T>(string term, bool searchTags, int count, bool includeDeleted = false)
        where T : IStoredEntity;
}
