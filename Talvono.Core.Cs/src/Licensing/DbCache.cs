/*
 * Keeps in-memory lists of objects keyed by their type T, so Db can answer a filter by scanning a
 * type's list instead of querying LiteDB. Expression filters are compiled and passed to the Func
 * overload, and a lookup succeeds only when at least one item matches.
 */
using System.Linq.Expressions;

namespace Talvono.Core.Cs.Licensing;

public class DbCache
{
    /// <summary>
    /// Static, so all DbCache instances share one lock while each keeps its own dictionary.
    /// </summary>
    private static object sync = new();
    private Dictionary<Type, List<object>> cache = new();

    public void Add<T>(T item)
    {
        lock (sync)
            if (!cache.ContainsKey(typeof(T)))
                cache.TryAdd(typeof(T), [item!]);
            else
                cache[typeof(T)].Add(item!);
    }

    public void Clear<T>()
    {
        lock (sync)
            if (cache.ContainsKey(typeof(T)))
                cache[typeof(T)].Clear();
    }

    public void ClearAll()
    {
        lock (sync)
            cache.Clear();
    }

    public bool TryFind<T>(Expression<Func<T, bool>> filter, ref IEnumerable<T>? items)
    {
        return TryFind(filter.Compile(), ref items);
    }

    public bool TryFind<T>(Func<T, bool> filter, ref IEnumerable<T>? items)
    {
        items = null;
        if (!cache.ContainsKey(typeof(T))) return false;
        lock (sync)
        {
            var found = cache[typeof(T)].Cast<T>().Where(filter).ToList();
            items = found;
            return found.Count > 0;
        }
    }
}
