/*
 * Multi-selection node for performance-test files. Its one override passes the selected file paths
 * and the client group to the perf-test file sharing routine, which builds the zip share.
 */
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.PerfTest;

public class MultiNodePerfTestFiles : MultiNodeFile
{
    public MultiNodePerfTestFiles(IExplorerItem[] items, ClientGroup client) : base(items, client)
    {
    }

    protected override FSharpResult<string, Exception> CreateZipShare(
        IOs io, string zipFile, string[] files, ClientGroup client)
    {
        return new SharingFeature().ShareFilesPerfTests(Io, zipFile, files, _client);
    }
}
