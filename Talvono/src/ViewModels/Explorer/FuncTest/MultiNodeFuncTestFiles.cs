using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.FuncTest;

/// <summary>
/// Several selected functional test files: exported into one zip, or deleted.
/// </summary>
public class MultiNodeFuncTestFiles : MultiNodeFile
{
    public MultiNodeFuncTestFiles(IExplorerItem[] items, ClientGroup client) : base(items, client)
    {
    }

    protected override FSharpResult<string, Exception> CreateZipShare(IOs io, string zipFile, string[] files,
        ClientGroup client) =>
        new SharingFeature().ShareFilesFuncTests(io, zipFile, files, client);
}
