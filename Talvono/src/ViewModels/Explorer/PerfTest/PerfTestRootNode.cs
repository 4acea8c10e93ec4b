using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.PerfTest;

/// <summary>
/// A client in the performance test tree: the folders and test files of its perf folder.
/// </summary>
public class PerfTestRootNode : RootNode
{
    public PerfTestRootNode(ClientGroup cg, Type? clientType) : base(cg, clientType)
    {
        NewFolderCommand = CreateCommand(OnNewFolder);
        ExportCommand = CreateCommand(OnExport);
    }

    /// <summary>
    /// Adds a folder to the client's perf folder.
    /// </summary>
    public ICommand NewFolderCommand { get; }

    /// <summary>
    /// Exports every performance test of the client.
    /// </summary>
    public ICommand ExportCommand { get; }

    public string PerfPath => PerfTestStructure.getPerfPath(ClientPath);

    /// <summary>
    /// Lists the folders, then the test files, of the perf folder, each by name.
    /// </summary>
    public override void Init()
    {
        Clear();
        if (!Io.Dir.Exists(PerfPath))
        {
            return;
        }

        foreach (var dir in Io.Dir.GetDirectories(PerfPath).Order())
        {
            var folder = new PerfTestFolderNode(dir);
            folder.Init();
            AddItem(folder);
        }

        foreach (var file in Io.Dir.GetFiles(PerfPath, "*" + Ext.perfTestExt, SearchOption.TopDirectoryOnly).Order())
        {
            var test = new PerfTestFileNode(file);
            test.Init();
            AddItem(test);
        }
    }

    /// <summary>
    /// A new folder, named after "MyTests" with a number when that is taken.
    /// </summary>
    public PerfTestFolderNode AddFolder()
    {
        Io.Dir.CreateDirectory(PerfPath);
        var folder = new PerfTestFolderNode(Path.Combine(PerfPath, Core.Utils.getAvailableFolderName(PerfPath, "MyTests")));
        Io.Dir.CreateDirectory(folder.FullPath);
        AddItem(folder);
        IsExpanded = true;
        return folder;
    }

    private void OnNewFolder() => AddFolder();

    private Task OnExport()
    {
        var share = new SharingFeature();
        return share.Export(Io, Client.Name + "_perf_tests_export.zip",
            zipFile => share.ShareFoldersPerfTests(Io, zipFile, [PerfPath], Client));
    }
}
