/*
 * Exercises the database from DbFactory on a new file in the temp folder: saving, finding,
 * searching and deleting Note rows, then uploading files and reading them back through the object
 * CreateDbFile gives. The second test turns caching on and checks that finds still see every
 * matching row and a later delete.
 */
using System.Text;
using Talvono.Core.Cs.Licensing;

namespace Talvono.Tests.CoreCs;

public class StoreTests
{
    /// <summary>
    /// A minimal IStoredEntity used as the row type for both tests.
    /// </summary>
    public class Note : IStoredEntity
    {
        public DateTime DateModifiedUtc { get; set; }
        public string Description { get; set; } = "";
        public long Id { get; set; }
        public bool IsDeleted { get; set; }
        public long ModifiedById { get; set; }
        public string Name { get; set; } = "";
    }

    [Fact]
    public void Saves_finds_searches_deletes_and_keeps_files()
    {
        var dbFile = Path.Combine(Path.GetTempPath(), $"talvono-store-{Guid.NewGuid():N}.db");
        using var db = DbFactory.Create(dbFile);

        // Save gives the new row's id, which the deletes below use; the callback is left empty.
        var first = db.Save(new Note { Name = "first", Description = "alpha" }, (_, _) => { });
        db.Save(new Note { Name = "second", Description = "beta" }, (_, _) => { });

        Assert.Equal("alpha", db.FindBy<Note>(n => n.Name == "first").Single().Description);
        // "bet" matches part of "beta", so the search finds only the second note.
        Assert.Equal(new[] { "second" }, db.Search<Note>("bet", false, 10).Select(n => n.Name));

        // With only two rows saved, an id 100 past the first is taken as unused, so Delete reports
        // false.
        Assert.False(db.Delete<Note>(first + 100));
        db.Delete<Note>(first);
        Assert.Empty(db.FindBy<Note>(n => n.Name == "first"));
        // The deleted row no longer turns up in search either.
        Assert.Empty(db.Search<Note>("alpha", false, 10));

        var files = db.CreateDbFile("pkg", "localhost:5000");
        files.Upload(7, "request.json", new MemoryStream(Encoding.UTF8.GetBytes("{}")));
        files.Upload(8, "other.json", new MemoryStream(Encoding.UTF8.GetBytes("[]")));

        // Find(7) gives only the file uploaded under 7, while Find() with no argument gives both.
        var found = files.Find(7);
        Assert.Equal("request.json", found.Single().Filename);
        var (exists, content) = files.FindById(found.Single().Id);
        Assert.True(exists);
        Assert.Equal("{}", new StreamReader(content).ReadToEnd());
        Assert.Equal(2, files.Find().Count);
    }

    [Fact]
    public void With_caching_on_a_find_gives_every_matching_row_and_sees_each_change()
    {
        using var db = DbFactory.Create(Path.Combine(Path.GetTempPath(), $"talvono-store-{Guid.NewGuid():N}.db"));
        db.EnableCaching = true;
        var first = db.Save(new Note { Name = "a1" }, (_, _) => { });
        db.Save(new Note { Name = "a2" }, (_, _) => { });

        // An unknown id gives null with caching on.
        Assert.Null(db.FindById<Note>(first + 100));
        Assert.Equal("a1", db.FindById<Note>(first).Name);
        Assert.Equal(["a1", "a2"], db.FindBy<Note>(n => n.Name.StartsWith("a")).Select(n => n.Name).Order());
        db.Delete<Note>(first);
        // The delete must show in the next cached find, which leaves only a2.
        Assert.Equal(["a2"], db.FindBy<Note>(n => n.Name.StartsWith("a")).Select(n => n.Name));
    }
}
