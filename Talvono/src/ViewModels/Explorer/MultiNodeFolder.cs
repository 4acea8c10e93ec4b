/*
 * Groups several already-built explorer items so they can be deleted from disk or exported to one
 * zip together, with subclasses deciding how the zip is produced for the client group.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AvaloniaEdit.Utils;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer;

public abstract class MultiNodeFolder : NodeBase
{
    protected readonly ClientGroup _client;

    public MultiNodeFolder(IExplorerItem[] items, ClientGroup client)
    {
        _client = client;

        Items.AddRange(items);
        DeleteCommand = CreateCommand(OnDelete);
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand ExportCommand { get; }
    public ICommand DeleteCommand { get; }

    /// <summary>
    /// Nothing to load, since the items arrive through the constructor.
    /// </summary>
    public override void Init()
    {
    }

    private void OnDelete()
    {
        // Each folder is deleted recursively on disk, and the tree itself is not changed here.
        foreach (var path in Items.Cast<FolderNode>().Select(d => d.FullPath))
        {
            Io.Dir.Delete(path, true);
        }
    }

    protected abstract FSharpResult<string, Exception> CreateZipShare(IOs io, string zipFile, string[] folders,
        ClientGroup client);

    private async Task OnExport()
    {
        var zipFile = await new SharingFeature().GetZipFile("export.zip");
        // A null or empty path means no file was chosen, so nothing is exported.
        if (string.IsNullOrEmpty(zipFile))
        {
            return;
        }

        // Only folder items contribute paths to the archive.
        var folders = Items.Where(c => c is FolderNode).Select(t => ((FolderNode)t).FullPath).ToArray();
        var result = CreateZipShare(Io, zipFile, folders, _client);

        // Success and failure are both only logged.
        if (result.IsOk)
        {
            Io.Log.Info($"Export created: {zipFile}");
        }
        else
        {
            Io.Log.Error(result.ErrorValue);
        }
    }
}
