using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

public static class PerfTestStructure
{
    /// <summary>
    /// Root folder of a client's performance tests and their reports.
    /// </summary>
    public static string getPerfPath(string clientPath) => Path.Combine(clientPath, "PerfTests");

    /// <summary>
    /// Every performance test file of the client, in its perf folder and the folders below, by path.
    /// </summary>
    public static PerfTestGroup[] getPerfTests(IOs io, string clientPath)
    {
        var root = getPerfPath(clientPath);
        return io.Dir.Exists(root)
            ? io.Dir.GetFiles(root, "*" + Ext.perfTestExt, SearchOption.AllDirectories)
                .Order(StringComparer.Ordinal)
                .Select(f => new PerfTestGroup(f))
                .ToArray()
            : [];
    }
}
