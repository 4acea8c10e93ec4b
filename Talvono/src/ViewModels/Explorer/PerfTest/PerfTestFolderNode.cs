using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.Explorer.PerfTest;

/// <summary>
/// A folder of performance tests: new tests and sub-folders go in it, and it is exported whole.
/// </summary>
public class PerfTestFolderNode : FolderNode
{
    public PerfTestFolderNode(string dirPath) : base(dirPath)
    {
        NewPerfTestCommand = CreateCommand(OnNewPerfTest);
        NewFolderCommand = CreateCommand(OnNewFolder);
        ExportCommand = CreateCommand(OnExport);
    }

    /// <summary>
    /// Opens the overlay that adds a test of this folder's client to this folder.
    /// </summary>
    public ICommand NewPerfTestCommand { get; }

    public ICommand NewFolderCommand { get; }

    public ICommand ExportCommand { get; }

    protected override string FilePattern => "*" + Ext.perfTestExt;

    /// <summary>
    /// A new sub-folder, named after "MyTests" with a number when that is taken.
    /// </summary>
    public PerfTestFolderNode AddFolder()
    {
        var folder = new PerfTestFolderNode(Path.Combine(FullPath, Core.Utils.getAvailableFolderName(FullPath, "MyTests")));
        Io.Dir.CreateDirectory(folder.FullPath);
        AddItem(folder);
        IsExpanded = true;
        return folder;
    }

    private void OnNewFolder() => AddFolder();

    private void OnNewPerfTest()
    {
        var client = this.FindParentNode<PerfTestRootNode>().Client;
        if (client.Methods.Length == 0)
        {
            Io.Log.Warn($"The client {client.Name} has no methods to test");
            return;
        }

        GlobalHub.publish(new OpenOverlayMessage(new AddGrpcPerfTestOverlayViewModel([client], FullPath)));
    }

    private Task OnExport()
    {
        var share = new SharingFeature();
        return share.Export(Io, Title + "_tests_export.zip",
            zipFile => share.ShareFoldersPerfTests(Io, zipFile, [FullPath], this.FindParentNode<PerfTestRootNode>().Client));
    }
}
