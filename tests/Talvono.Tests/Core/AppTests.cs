/*
 * Saves two projects as app state in a fresh temp app-data folder and checks that loading puts the
 * selected one first. The constructor points App at that folder before each test, and Dispose
 * deletes it with all its contents.
 */
using Talvono.Core;
using Talvono.Core.Interop.AppTypes;

namespace Talvono.Tests.Core;

public class AppTests : IDisposable
{
    private readonly string _appData =
        Path.Combine(Path.GetTempPath(), "talvono-tests-" + Guid.NewGuid().ToString("N"));
    private readonly LocalOs _io;

    public AppTests()
    {
        _io = new LocalOs(_appData);
        App.init(_io);
    }

    public void Dispose() => Directory.Delete(_appData, true);

    [Fact]
    public void Saved_state_comes_back_with_the_selected_project_first()
    {
        var a = Directory.CreateDirectory(Path.Combine(_appData, "a")).FullName;
        var b = Directory.CreateDirectory(Path.Combine(_appData, "b")).FullName;

        // P2 at b is selected, so loadRoot should give b before a, a package named P2, and a
        // project named after its folder, "b".
        App.saveAppState(_io, [AppProject.Create(a, "P1"), AppProject.Create(b, "P2")], AppProject.Create(b, "P2"));
        var root = App.loadRoot(_io);

        Assert.Equal([b, a], root.Packages.SelectMany(p => p.Projects).Select(p => p.Path));
        Assert.Equal("P2", root.Packages.First().Name);
        Assert.Equal("b", root.Packages.First().Projects.First().Name);
    }
}
