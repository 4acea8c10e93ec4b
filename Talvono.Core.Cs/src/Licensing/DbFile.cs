/*
 * Stores and reads binary files in the LiteDB file storage of a database handed in by Db, under
 * string ids built as paths from the package and host-and-port values. GetFileId nests an id under
 * SvcClient_ and SvcClientMethod_ segments when those ids are positive. The Find overloads call it
 * with an empty filename to get a prefix, match ids starting with it, then apply the optional
 * filename predicate in memory.
 */
using LiteDB;

namespace Talvono.Core.Cs.Licensing;

public sealed class DbFile
{
    private readonly LiteDatabase db;
    private readonly string hostAndPort;
    private readonly string package;

    public DbFile(LiteDatabase db, string package, string hostAndPort)
    {
        this.db = db;
        this.package = package;
        this.hostAndPort = hostAndPort;
    }

    public bool Delete(string id)
    {
        return this.db!.FileStorage.Delete(id);
    }

    public void Download(string fileId, Stream stream)
    {
        this.db!.FileStorage.Download(fileId, stream);
    }

    public bool Exists(string fileId)
    {
        return this.db!.FileStorage.Exists(fileId);
    }

    public List<LiteFileInfo<string>> Find(long svclientId, long svcClientMethodId,
        Predicate<string>? filter = null)
    {
        var fileId = GetFileId("", svclientId, svcClientMethodId);
        return this.db!.FileStorage.Find(Query.StartsWith("_id", fileId))
            .Where(f => filter == null || filter.Invoke(f.Filename))
            .ToList();
    }

    public List<LiteFileInfo<string>> Find(long svclientId,
        Predicate<string>? filter = null)
    {
        // The prefix ends in a slash, so client 5 does not match ids under SvcClient_50.
        var fileId = GetFileId("", svclientId);
        return this.db!.FileStorage.Find(Query.StartsWith("_id", fileId))
            .Where(f => filter == null || filter.Invoke(f.Filename))
            .ToList();
    }

    public List<LiteFileInfo<string>> Find(Predicate<string>? filter = null)
    {
        var fileId = GetFileId("");
        return this.db!.FileStorage.Find(Query.StartsWith("_id", fileId))
            .Where(f => filter == null || filter.Invoke(f.Filename))
            .ToList();
    }

    /// <summary>
    /// Copies the stored file into a new MemoryStream rewound to 0; on a miss the stream is null,
    /// so callers must check the flag first.
    /// </summary>
    public (bool, MemoryStream) FindById(string id)
    {
        var file = this.db!.FileStorage.FindById(id);
        if (file != null)
        {
            var ms = new MemoryStream();
            file.CopyTo(ms);
            ms.Position = 0;
            return (true, ms);
        }

        return (false, null!);
    }

    /// <summary>
    /// Runs synchronously and returns a completed task. An existing file keeps its stored filename
    /// and a new one uses fileId. The source is rewound first, so it must be seekable.
    /// </summary>
    public Task Save(string fileId, Stream stream)
    {
        var file = this.db!.FileStorage.FindById(fileId);
        using var fs = this.db!.FileStorage.OpenWrite(fileId, file?.Filename ?? fileId);
        stream.Seek(0, SeekOrigin.Begin);
        stream.CopyTo(fs);
        return Task.CompletedTask;
    }
    
    public LiteFileInfo<string> Upload(long svclientId, long svcClientMethodId, string filename, Stream stream)
    {
        var fileId = GetFileId(filename, svclientId, svcClientMethodId);
        return this.db!.FileStorage.Upload(fileId, filename, stream);
    }

    public LiteFileInfo<string> Upload(long svclientId, string filename, Stream stream)
    {
        var fileId = GetFileId(filename, svclientId);
        return this.db!.FileStorage.Upload(fileId, filename, stream);
    }

    public LiteFileInfo<string> Upload(string filename, Stream stream)
    {
        var fileId = GetFileId(filename);
        return this.db!.FileStorage.Upload(fileId, filename, stream);
    }

    /// <summary>
    /// Example: package "p", hostAndPort "h:80", client 5, method 0 and filename "a.txt" give
    /// "$/p/h:80/SvcClient_5/a.txt"; a method id is ignored unless the client id is also positive.
    /// </summary>
    private string GetFileId(string filename, long svclientId = 0, long svcClientMethodId = 0)
    {
        if (svclientId > 0 && svcClientMethodId > 0)
            return $"$/{package}/{hostAndPort}/SvcClient_{svclientId}/SvcClientMethod_{svcClientMethodId}/{filename}";
        if (svclientId > 0)
            return $"$/{package}/{hostAndPort}/SvcClient_{svclientId}/{filename}";

        return $"$/{package}/{hostAndPort}/{filename}";
    }
}
