/*
 * Exports a set of three tests with mixed active flags, reads it back through TestSetStructure,
 * then shares it as a zip and imports it into a second client. The steps build on each other: the
 * exported JSON is written to the set file, that file is read back, and the same file is then
 * zipped and imported twice.
 */
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Tests.Shell;
using static Talvono.Core.FuncTestStructure;
using static Talvono.Core.TestSetStructure;
using static Talvono.Tests.TestSets.TestSetData;

namespace Talvono.Tests.TestSets;

public class TestSetFileTests
{
    [Fact]
    public void A_test_set_exported_and_read_back_keeps_its_order_and_active_flags_and_moves_with_its_client()
    {
        var clientPath = TempAppData.NewFolder("client");
        // The .ft paths lie under the client's tests folder but are never written, because only
        // the set file's contents are checked.
        var tests = getTestsPath(clientPath);
        TestSetFileParam[] files =
        [
            new(Path.Combine(tests, "b.ft"), true), new(Path.Combine(tests, "sub", "a.ft"), false),
            new(Path.Combine(tests, "c.ft"), true)
        ];
        var file = Path.Combine(getTestSetPath(clientPath), "set" + Ext.testSetExt);
        createTestSetPath(LocalOs.Instance, getTestSetPath(clientPath));

        var json = new ExportTestSetFeature(LocalOs.Instance, "", new TestSetDataParams(
            new TestSetDetails("set", "three tests", false), clientPath, files)).ExportToJson();
        File.WriteAllText(file, json);

        // The nested test is stored as a path relative to the client folder with forward slashes,
        // not as the absolute path.
        Assert.Contains("\"FuncTests/sub/a.ft\"", json);
        Assert.Equal(new TestSetDetails("set", "three tests", false), getTestSetDetails(LocalOs.Instance, file).ResultValue);
        // The tests come back in the order given (b, sub/a, c) rather than sorted, and each keeps
        // its own active flag.
        Assert.Equal([(true, files[0].File), (false, files[1].File), (true, files[2].File)],
            getFuncTests(LocalOs.Instance, file, clientPath));
        // This overload lists the client's own test files; none were created on disk, so it gives
        // nothing.
        Assert.Empty(getFuncTests(LocalOs.Instance, clientPath));

        var other = TempAppData.NewFolder("other");
        var zip = Path.Combine(TempAppData.NewFolder("zip"), "sets.zip");
        var sharing = new SharingFeature();

        Assert.True(sharing.ShareFilesTestSets(LocalOs.Instance, zip, [file], client(clientPath)).IsOk);
        Assert.True(sharing.ImportTestSets(LocalOs.Instance, zip, client(other)).IsOk);
        // A second import of the same zip into the same client is refused.
        Assert.True(sharing.ImportTestSets(LocalOs.Instance, zip, client(other)).IsError);
        // After import, each path is the original with the first client's folder swapped for the
        // other's, and the flags are unchanged.
        Assert.Equal(files.Select(f => (f.IsActive, f.File.Replace(clientPath, other))),
            getFuncTests(LocalOs.Instance, Path.Combine(getTestSetPath(other), "set" + Ext.testSetExt), other));
    }
}
