using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer.FuncTest;

/// <summary>
/// A client at the top of the functional tests tree: its tests folder, with the folders and tests in it.
/// </summary>
public class FuncTestRootNode : RootNode
{
    public FuncTestRootNode(ClientGroup cg, Type? clientType) : base(cg, clientType)
    {
        AddFolderCommand = CreateCommand(OnAddFolder);
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand AddFolderCommand { get; }

    public ICommand ExportCommand { get; }

    /// <summary>
    /// The folder of the client's tests.
    /// </summary>
    public string TestsPath => FuncTestStructure.getTestsPath(ClientPath);

    /// <summary>
    /// Lists the folders, then the tests, each by name.
    /// </summary>
    public override void Init()
    {
        Clear();
        if (!Io.Dir.Exists(TestsPath))
        {
            return;
        }

        foreach (var dir in Io.Dir.GetDirectories(TestsPath).Order())
        {
            var folder = new FuncTestFolderNode(dir);
            folder.Init();
            AddItem(folder);
        }

        foreach (var file in Io.Dir.GetFiles(TestsPath, "*" + Ext.funcTestExt, SearchOption.TopDirectoryOnly).Order())
        {
            var test = new FuncTestFileNode(file);
            test.Init();
            AddItem(test);
        }
    }

    /// <summary>
    /// Makes a folder with a free name based on "MyTests" in the tests folder and shows it.
    /// </summary>
    private void OnAddFolder()
    {
        var folderPath = Path.Combine(TestsPath, Core.Utils.getAvailableFolderName(TestsPath, "MyTests"));
        FuncTestStructure.createTestCasePath(Io, folderPath);
        AddItem(new FuncTestFolderNode(folderPath));
        IsExpanded = true;
    }

    /// <summary>
    /// Exports every test of the client.
    /// </summary>
    private async Task OnExport()
    {
        if (!Io.Dir.Exists(TestsPath))
        {
            Io.Log.Warn($"The client {Client.Name} has no functional tests to export");
            return;
        }

        var share = new SharingFeature();
        await share.Export(Io, Client.Name + "_tests_export.zip",
            zipFile => share.ShareFoldersFuncTests(Io, zipFile, [TestsPath], Client));
    }
}
