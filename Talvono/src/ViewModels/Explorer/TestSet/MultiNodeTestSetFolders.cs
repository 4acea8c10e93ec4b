/*
 * Multi-selection node for test-set folders. The share override passes the selected folders to the
 * test-set folder sharing routine, and Init is overridden with an empty body.
 */
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.TestSet;

public class MultiNodeTestSetFolders : MultiNodeFolder
{
    public MultiNodeTestSetFolders(IExplorerItem[] items, ClientGroup client) : base(items, client)
    {
    }

    protected override FSharpResult<string, Exception> CreateZipShare(
        IOs io, string zipFile, string[] folders, ClientGroup client)
    {
        return new SharingFeature().ShareFoldersTestSets(Io, zipFile, folders, _client);
    }

    public override void Init()
    {
    }
}
