/*
 * Keeps one Db per file path in a process-wide map, so callers opening the same file share one
 * instance and its holder count. Create reuses a live entry and calls Acquire, replaces a disposed
 * one, or builds a new Db that gets the factory's key as its lock. ShutdownAll calls Dispose on
 * each entry until it reports disposed, and EnableCaching sets the flag for current and later
 * instances.
 */
namespace Talvono.Core.Cs.Licensing;

public static class DbFactory
{
    private static readonly Dictionary<string, Db> appDbs = new();
    private static readonly object key = new();

    public static bool IsDbCacheEnabled { get; private set; } = false;

    public static void ShutdownAll()
    {
        lock (key)
        {
            foreach (var db in appDbs.Values)
                while (!db.IsDisposed)
                    db.Dispose();
        }
    }

    public static IDatabase Create(string dbFile)
    {
        lock (key)
        {
            if (appDbs.TryGetValue(dbFile, out var adb))
            {
                if (adb.IsDisposed)
                {
                    appDbs.Remove(dbFile);
                    return Create(dbFile);
                }

                adb.Acquire();
                return adb;
            }

            lock (key)
            {
                adb = new Db(dbFile, key)
                {
                    EnableCaching = IsDbCacheEnabled,
                };
                appDbs.Add(dbFile, adb);
                adb.Acquire();
                return adb;
            }
        }
    }


    public static void EnableCaching(bool enable)
    {
        lock (key)
        {
            IsDbCacheEnabled = enable;
            foreach (var db in appDbs.Values)
                db.EnableCaching = enable;
        }
    }
}
