using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.FuncTest;

/// <summary>
/// A functional test file in the tree; its icon and tooltip tell the status of the test's last run.
/// </summary>
public class FuncTestFileNode : FileNode
{
    private FuncTestStatus _status = FuncTestStatus.Draft;

    public FuncTestFileNode(string fullPath) : base(fullPath)
    {
        CanOpen = true;
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand ExportCommand { get; }

    /// <summary>
    /// The status the file holds: that of the last run saved in it.
    /// </summary>
    public FuncTestStatus Status
    {
        get => _status;
        private set => RaiseAndSetIfChanged(ref _status, value);
    }

    /// <summary>
    /// Reads the status from the file; a file that does not read counts as a draft.
    /// </summary>
    public override void Init()
    {
        var status = FuncTestStatus.Draft;
        Exec(() =>
        {
            var read = Instance.jsonSelectObject<string>("$.Status", Io.File.ReadAllText(FullPath));
            if (read.IsOk && Enum.TryParse<FuncTestStatus>(read.ResultValue, out var saved))
            {
                status = saved;
            }
        });

        Status = status;
        SubTitle = status == FuncTestStatus.Draft ? "Draft: not run yet" : $"Last run: {status}";
        Icon = status switch
        {
            FuncTestStatus.Passed => Application.Current?.FindResource("Icon.Check") as Geometry,
            FuncTestStatus.Failed => Application.Current?.FindResource("Icon.Cancel") as Geometry,
            _ => null,
        };
    }

    private Task OnExport()
    {
        var share = new SharingFeature();
        return share.Export(Io, Path.GetFileNameWithoutExtension(FullPath) + "_test_export.zip",
            zipFile => share.ShareFilesFuncTests(Io, zipFile, [FullPath], this.FindParentNode<FuncTestRootNode>().Client));
    }
}
