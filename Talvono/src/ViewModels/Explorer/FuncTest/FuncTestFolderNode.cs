using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.Explorer.FuncTest;

/// <summary>
/// A folder of functional tests: new tests and sub-folders are made in it, and it is exported whole.
/// </summary>
public class FuncTestFolderNode : FolderNode
{
    public FuncTestFolderNode(string dirPath) : base(dirPath)
    {
        NewFuncTestCommand = CreateCommand(OnNewFuncTest);
        NewFolderCommand = CreateCommand(OnNewFolder);
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand NewFuncTestCommand { get; }

    public ICommand NewFolderCommand { get; }

    public ICommand ExportCommand { get; }

    protected override string FilePattern => "*" + Ext.funcTestExt;

    /// <summary>
    /// Opens the overlay that adds a test of this folder's client to this folder.
    /// </summary>
    private void OnNewFuncTest()
    {
        var client = this.FindParentNode<FuncTestRootNode>().Client;
        if (client.Methods.Length == 0)
        {
            Io.Log.Warn($"The client {client.Name} has no methods to test");
            return;
        }

        GlobalHub.publish(new OpenOverlayMessage(new AddGrpcFuncTestOverlayViewModel([client], FullPath)));
    }

    /// <summary>
    /// Makes a sub-folder with a free name based on "MyTests" and shows it.
    /// </summary>
    private void OnNewFolder()
    {
        var folderPath = Path.Combine(FullPath, Core.Utils.getAvailableFolderName(FullPath, "MyTests"));
        FuncTestStructure.createTestCasePath(Io, folderPath);
        AddItem(new FuncTestFolderNode(folderPath));
        IsExpanded = true;
    }

    private Task OnExport()
    {
        var share = new SharingFeature();
        return share.Export(Io, Title + "_tests_export.zip",
            zipFile => share.ShareFoldersFuncTests(Io, zipFile, [FullPath], this.FindParentNode<FuncTestRootNode>().Client));
    }
}
