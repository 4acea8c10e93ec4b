using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.FuncTest;

/// <summary>
/// Several selected folders of functional tests: exported into one zip, or deleted.
/// </summary>
public class MultiNodeFuncTestFolders : MultiNodeFolder
{
    public MultiNodeFuncTestFolders(IExplorerItem[] items, ClientGroup client) : base(items, client)
    {
    }

    protected override FSharpResult<string, Exception> CreateZipShare(IOs io, string zipFile, string[] folders,
        ClientGroup client) =>
        new SharingFeature().ShareFoldersFuncTests(io, zipFile, folders, client);
}
