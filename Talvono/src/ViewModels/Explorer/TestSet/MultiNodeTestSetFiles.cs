/*
 * Multi-selection node for test-set files. Its share override passes the selected file paths and
 * the client group to the test-set file sharing routine, which builds the zip.
 */
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.TestSet;

public class MultiNodeTestSetFiles : MultiNodeFile
{
    public MultiNodeTestSetFiles(IExplorerItem[] items, ClientGroup client) : base(items, client)
    {
    }

    protected override FSharpResult<string, Exception> CreateZipShare(
        IOs io, string zipFile, string[] files, ClientGroup client)
    {
        return new SharingFeature().ShareFilesTestSets(Io, zipFile, files, _client);
    }
}
