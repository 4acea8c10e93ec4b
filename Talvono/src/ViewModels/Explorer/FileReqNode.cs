using Talvono.Core;
using Talvono.Utils;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A request saved as a file, under the node of its method: it opens in a tab, is renamed, exported
/// and deleted.
/// </summary>
public class FileReqNode : FileNode
{
    public FileReqNode(string fullPath) : base(fullPath)
    {
        CanOpen = true;
        ExportCommand = CreateCommand(OnExport);
    }

    /// <summary>
    /// Writes a copy of the file where the user chooses.
    /// </summary>
    public ICommand ExportCommand { get; }

    /// <summary>
    /// Writes a copy of the file to target, replacing it.
    /// </summary>
    public void Export(string target)
    {
        Exec(() =>
        {
            Io.File.Copy(FullPath, target);
            Io.Log.Info($"Export created: {target}");
        });
    }

    private async Task OnExport()
    {
        var (selected, file) = await DialogUtils.SaveFile("Export", Title, "Request (*" + Ext.requestFileExt + ")",
            ["*" + Ext.requestFileExt]);
        if (selected)
        {
            Export(file);
        }
    }
}
