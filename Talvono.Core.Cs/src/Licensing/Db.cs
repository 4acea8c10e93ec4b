/*
 * Wraps one LiteDB file as an IDatabase store for IStoredEntity types, with most methods running
 * under a lock object supplied by the caller. Deletes are soft: rows get IsDeleted set and are
 * committed, and reads drop flagged rows unless includeDeleted is true. With EnableCaching on,
 * FindBy and FindById try a DbCache first and, on a miss, reload the whole collection into it,
 * while Delete, DeleteBy and Save empty that type's cached list. A count raised by Acquire decides
 * whether Dispose closes the file or only decrements.
 */
using System.Linq.Expressions;
using System.Text;
using LiteDB;

namespace Talvono.Core.Cs.Licensing;

public sealed class Db : IDatabase
{
    /// <summary>
    /// DbFactory passes its own key here, so every Db it creates serializes on that one object.
    /// </summary>
    private readonly object sync;
    private ConnectionString? constring;

    private const string Pw = "";
    /// <summary>
    /// Number of holders registered through Acquire; Dispose closes the database only when it is 1.
    /// </summary>
    private int counter;
    /// <summary>
    /// Set to null on close, which is what IsDisposed reports.
    /// </summary>
    private LiteDatabase? db;
    private string dbFile;
    private readonly DbCache cache = new();

    public Db(string dbFile, object sync)
    {
        this.sync = sync;
        this.dbFile = dbFile;
        // The password is read by base64-decoding Pw and taking the bytes as UTF-8 text.
        constring = new ConnectionString
        {
            Filename = dbFile,
            Password = Encoding.UTF8.GetString(Convert.FromBase64String(Pw)),
        };
        // CheckpointSize 512 has LiteDB fold its log into the data file every 512 pages; the
        // Checkpoint call flushes pending log pages at open.
        db = new LiteDatabase(constring) { CheckpointSize = 512 };
        db.Checkpoint();
    }

    public bool EnableCaching { get; set; }

    public bool IsDisposed => db is null;

    public object Sync => sync;

    /// <summary>
    /// DbFactory.Create calls this once for each caller handed this instance; each Dispose undoes
    /// one.
    /// </summary>
    public void Acquire()
    {
        lock (sync)
            counter++;
    }

    public int Count<T>(Expression<Func<T, bool>>? filter = null)
        where T : IStoredEntity
    {
        lock (sync)
        {
            // With no filter every row is counted, soft-deleted ones included, since no IsDeleted
            // test is applied.
            filter ??= t => true;
            return db!.GetCollection<T>().Count(filter);
        }
    }

    

    /// <summary>
    /// The DbFile uses this instance's LiteDatabase directly, so its files live in the same
    /// database file.
    /// </summary>
    public DbFile CreateDbFile(string package, string hostAndPort)
    {
        return new DbFile(db!, package, hostAndPort);
    }

    /// <summary>
    /// Flags the row rather than removing it; returns false when no row has the id.
    /// </summary>
    public bool Delete<T>(long id)
        where T : IStoredEntity
    {
        lock (sync)
        {
            var col = db!.GetCollection<T>();
            col.EnsureIndex(c => c.Id);
            var dto = col.FindById(id);
            if (dto == null) return false;
            dto.IsDeleted = true;
            col.Update(dto);
            db.Commit();
            // Emptying the cached list makes the next cached lookup miss and reload from the
            // database.
            cache.Clear<T>();
            return true;
        }
    }

    /// <summary>
    /// Flags every match in one bulk Update and returns the match count, which includes rows
    /// already flagged.
    /// </summary>
    public int DeleteBy<T>(Expression<Func<T, bool>> filter)
        where T : IStoredEntity
    {
        lock (sync)
        {
            var col = db!.GetCollection<T>();
            col.EnsureIndex(c => c.Id);
            var dtos = col.Find(filter).ToList();
            foreach (var dto in dtos) dto.IsDeleted = true;
            col.Update(dtos);
            db.Commit();
            cache.Clear<T>();

            return dtos.Count;
        }
    }

    /// <summary>
    /// Example: after two Create calls the count is 2; the first Dispose lowers it to 1 and the
    /// second checkpoints, closes and nulls the database.
    /// </summary>
    public void Dispose()
    {
        lock (sync)
        {
            if (counter == 1)
            {
                db?.Checkpoint();
                db?.Dispose();
                db = null;
            }
            else
            {
                // Release takes the same lock again, which the reentrant lock statement allows.
                Release();
            }
        }
    }

    public IEnumerable<T> FindBy<T>(Expression<Func<T, bool>> filter, bool includeDeleted = false)
        where T : IStoredEntity
    {
        lock (sync)
        {
            if (EnableCaching)
            {
                var items = default(IEnumerable<T>);
                // A hit needs at least one cached match; an empty result falls through to the
                // database query.
                if (cache.TryFind(filter, ref items))
                    return includeDeleted ? items!.ToList() : items!.Where(t => !t.IsDeleted).ToList();
            }

            var col = db!.GetCollection<T>();
            // LiteDB creates each index only if it does not exist yet, so repeating these calls
            // costs little.
            col.EnsureIndex(c => c.Id);
            col.EnsureIndex(c => c.Name);
            col.EnsureIndex(c => c.Description);
            var dtos = col.Find(filter).ToList();
            var results = includeDeleted ? dtos.ToList() : dtos.Where(t => !t.IsDeleted).ToList();
            // The cache is refilled from the whole collection, not just the matched rows.
            if (EnableCaching)
                CacheAll(col);

            return results;
        }
    }

    /// <summary>
    /// Neither the cache path nor the database path checks IsDeleted, so soft-deleted rows are
    /// returned too.
    /// </summary>
    public T FindById<T>(long id)
        where T : IStoredEntity
    {
        lock (sync)
        {
            if (EnableCaching)
            {
                IEnumerable<T>? items = Enumerable.Empty<T>();
                Func<T, bool> f = t => t.Id == id;
                if (cache.TryFind(f, ref items)) return items!.FirstOrDefault()!;
            }

            var col = db!.GetCollection<T>();
            col.EnsureIndex(c => c.Id);
            var result = col.FindById(id);
            // Only a found id triggers a reload, so lookups of missing ids leave the cache as it
            // is.
            if (EnableCaching && result != null)
                CacheAll(col);

            return result;
        }
    }

    public IEnumerable<T> GetAll<T>(int top = 0, bool includeDeleted = false)
        where T : IStoredEntity
    {
        lock (sync)
        {
            var col = db!.GetCollection<T>();
            col.EnsureIndex(c => c.Id);
            col.EnsureIndex(c => c.Name);
            col.EnsureIndex(c => c.Description);
            // Zero means no limit. The limit applies before deleted rows are removed, so fewer
            // than top rows may come back.
            top = top == 0 ? 100000000 : top;
            var recs = col.Find(LiteDB.Query.All(), 0, top);
            return includeDeleted ? recs.ToList() : recs.Where(t => !t.IsDeleted).ToList();
        }
    }

    /// <summary>
    /// Takes the first 100 rows in descending _id order and picks the first that qualifies; if none
    /// does, retries with the first 100 in ascending order.
    /// </summary>
    public T? Last<T>(bool includeDeleted = false) where T : IStoredEntity
    {
        var col = db!.GetCollection<T>();
        col.EnsureIndex(c => c.Id);
        col.EnsureIndex(c => c.Name);
        col.EnsureIndex(c => c.Description);
        var descitems = col.Find(LiteDB.Query.All(-1), 0, 100).ToList();
        var item = Best<T, T>(includeDeleted, descitems);
        if (item == null)
        {
            const int count = 100;
            var l = col.Find(LiteDB.Query.All(), 0, count);
            descitems = includeDeleted ? l.ToList() : l.Where(t => !t.IsDeleted).ToList();
            item = Best<T, T>(includeDeleted, descitems);
        }

        return item;
    }

    /// <summary>
    /// An Id of 0 or less means a new row: Insert assigns the new Id onto dto, which is returned.
    /// Otherwise Update must find the Id or an exception is thrown. DateModifiedUtc is stamped in
    /// both cases.
    /// </summary>
    public long Save<T>(T dto, Action<T, T> copy)
        where T : IStoredEntity
    {
        lock (sync)
        {
            var col = db!.GetCollection<T>();
            col.EnsureIndex(c => c.Id);
            col.EnsureIndex(c => c.Name);

            dto.DateModifiedUtc = DateTime.UtcNow;
            if (dto.Id <= 0)
            {
                col.Insert(dto);
                db.Commit();
            }
            else
            {
                if (!col.Update(dto))
                    throw new Exception($"Unable to update {typeof(T).Name}. ID {dto.Id} not found in the database");
                db.Commit();
            }

            cache.Clear<T>();

            return dto.Id;
        }
    }


    /// <summary>
    /// A blank term lists up to count rows by Name. Otherwise rows whose Name, Description or, with
    /// searchTags, Tags contain term are merged, deduplicated by Id so a row matching several
    /// fields appears once, filtered, sorted by Name and cut to count.
    /// </summary>
    public IEnumerable<T> Search<T>(string term, bool searchTags, int count, bool includeDeleted = false)
        where T : IStoredEntity
    {
        lock (sync)
        {
            var col = db!.GetCollection<T>();
            col.EnsureIndex(c => c.Id);
            col.EnsureIndex(c => c.Name);
            if (searchTags)
                col.EnsureIndex(BsonExpression.Create("$.Tags"));

            if (string.IsNullOrWhiteSpace(term))
                return col.FindAll()
                    .Where(s => !s.IsDeleted | includeDeleted)
                    .DistinctBy(s => s.Id)
                    .OrderBy(d => d.Name)
                    .AsEnumerable()
                    .Take(count)
                    .ToList();

            var nameResults = col.Find(LiteDB.Query.Contains("Name", term));
            var dscResults = col.Find(LiteDB.Query.Contains("Description", term));
            if (searchTags)
            {
                var tagResults = col.Find(LiteDB.Query.Contains("Tags", term));
                return nameResults.Concat(dscResults).Concat(tagResults)
                    .Where(s => !s.IsDeleted | includeDeleted)
                    .DistinctBy(s => s.Id)
                    .OrderBy(d => d.Name)
                    .AsEnumerable()
                    .Take(count)
                    .ToList();
            }

            return nameResults.Concat(dscResults).Where(s => !s.IsDeleted | includeDeleted).DistinctBy(s => s.Id).OrderBy(d =>
                d.Name).AsEnumerable().Take(count).ToList();
        }
    }

    /// <summary>
    /// The cache answers a filter only from a whole collection, so a miss caches every row of T.
    /// </summary>
    private void CacheAll<T>(ILiteCollection<T> col)
    {
        // Clearing first stops rows from an earlier fill from being added twice.
        cache.Clear<T>();
        foreach (var item in col.FindAll())
            cache.Add(item);
    }

    private void Release()
    {
        lock (sync)
        {
            counter--;
        }
    }


    /// <summary>
    /// Returns the first item, or the first not soft-deleted one, and default when none qualifies.
    /// </summary>
    internal static A? Best<T, A>(bool includeDeleted, IEnumerable<A> items)
        where T : IStoredEntity
        where A : IStoredEntity
    {
        return includeDeleted ? items.FirstOrDefault() : items.FirstOrDefault(t => !t.IsDeleted);
    }
}
