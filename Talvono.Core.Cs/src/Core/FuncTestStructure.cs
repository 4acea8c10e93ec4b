using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

public static class FuncTestStructure
{
    /// <summary>
    /// Root folder of a client's functional tests.
    /// </summary>
    public static string getTestsPath(string clientPath) => Path.Combine(clientPath, "FuncTests");

    public static void createTestCasePath(IOs io, string path) => io.Dir.CreateDirectory(path);

    /// <summary>
    /// Every functional test file of the client, in its tests folder and the folders below, by path.
    /// </summary>
    public static FuncTestGroup[] getFuncTests(IOs io, string clientPath)
    {
        var root = getTestsPath(clientPath);
        return io.Dir.Exists(root)
            ? io.Dir.GetFiles(root, "*" + Ext.funcTestExt, SearchOption.AllDirectories)
                .Order(StringComparer.Ordinal)
                .Select(f => new FuncTestGroup(f))
                .ToArray()
            : [];
    }
}
