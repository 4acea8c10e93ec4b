/*
 * Tree node for one test-set or report file that can be opened and exported. Export asks for a zip
 * location, then shares this single file under the client group of its nearest TestSetRootNode
 * ancestor and logs the outcome.
 */
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Features;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels.Explorer.TestSet;

public class TestSetFileNode : FileNode
{
    public TestSetFileNode(string fullPath) : base(fullPath)
    {
        CanOpen = true;
        ExportCommand = CreateCommand(OnExport);
    }

    public override string Title
    {
        get => base.Title;
        set
        {
            base.Title = value;
            TempTitle = value; // Don't want to use TempTitle directly so binding works
        }
    }

    public ICommand ExportCommand { get; }

    private async Task OnExport()
    {
        var share = new SharingFeature();
        // The suggested name is the file name without its extension plus a suffix, so smoke plus
        // any extension becomes smoke_test_export.zip.
        var fileName = Path.GetFileNameWithoutExtension(FullPath) + "_test_export.zip";
        var zipFile = await share.GetZipFile(fileName);
        // A null or empty path from GetZipFile ends the export with nothing shared or logged.
        if (string.IsNullOrEmpty(zipFile)) return;

        var clientRootNode = this.FindParentNode<TestSetRootNode>();

        // The one-element array reuses the multi-file sharing routine for a single file. A failure
        // is logged from the result's error value.
        var result = share.ShareFilesTestSets(Io, zipFile, [FullPath], clientRootNode.Client);
        if (result.IsOk)
            Io.Log.Info($"Export created: {zipFile}");
        else
            Io.Log.Error(result.ErrorValue);
    }
}
