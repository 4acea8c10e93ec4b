/*
 * Folder node in the test-set tree with three commands: export this folder as a zip, open an
 * overlay to add a gRPC test set here, and create a subfolder. Export and the new-test-set overlay
 * both take the client group from the nearest TestSetRootNode ancestor.
 */
using System.Windows.Input;
using Avalonia.Controls;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.Explorer.TestSet;

public class TestSetFolderNode : FolderNode
{
    public TestSetFolderNode(string dirPath) : base(dirPath)
    {
        NewTestSetCommand = CreateCommand(OnNewTestSet);
        NewFolderCommand = CreateCommand(OnNewFolder);
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand NewTestSetCommand { get; }
    public ICommand NewFolderCommand { get; }
    public ICommand ExportCommand { get; }

    private async Task OnExport()
    {
        var share = new SharingFeature();
        // The suggested zip name comes from the folder title, so MyTests becomes
        // MyTests_tests_export.zip. A null or empty choice ends the export.
        var fileName = Title + "_tests_export.zip";
        var zipFile = await share.GetZipFile(fileName);
        if (string.IsNullOrEmpty(zipFile)) return;

        var parentNode = this.FindParentNode<TestSetRootNode>();
        var result = share.ShareFoldersTestSets(Io, zipFile, [FullPath], parentNode.Client);
        if (result.IsOk)
            Io.Log.Info($"Export created: {zipFile}");
        else
            Io.Log.Error(result.ErrorValue);
    }

    private void OnNewTestSet()
    {
        var parentNode = this.FindParentNode<TestSetRootNode>();
        // The overlay gets one client group copied with FuncTests filled from the functional tests
        // under the root's client path, plus this folder's path as the target.
        GlobalHub.publish(new OpenOverlayMessage(
            new AddGrpcTestSetOverlayViewModel(
                [parentNode.Client with { FuncTests = FuncTestStructure.getFuncTests(Io, parentNode.ClientPath) }],
                FullPath)));
    }

    private void OnNewFolder()
    {
        // Picks a free MyTests-based name inside this folder and creates that path on disk. Unlike
        // the root's handler, no node is added to the tree here.
        var folderName = Core.Utils.getAvailableFolderName(FullPath, "MyTests");
        var folderPath = Path.Combine(FullPath, folderName);

        TestSetStructure.createTestSetPath(Io, folderPath);
    }
}
