using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Utils;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.MainMenu;

public class PerfTestSubMenuViewModel : ViewModelBase
{
    private readonly PerfTestExplorerViewModel _explorer;

    public PerfTestSubMenuViewModel(Action hide, PerfTestExplorerViewModel explorer)
    {
        _explorer = explorer;
        AddPerfTestCommand = CreateCommand(OnAddPerfTest);
        ImportCommand = CreateCommand(OnImport);
        HideCommand = CreateCommand(hide);
    }

    /// <summary>
    /// Opens the overlay that adds a performance test: to the selected folder, else to the perf
    /// folder of the selected client, else of the first client.
    /// </summary>
    public ICommand? AddPerfTestCommand { get; }

    /// <summary>
    /// Adds the performance tests exported to a zip file to the selected client.
    /// </summary>
    public ICommand? ImportCommand { get; }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }

    /// <summary>
    /// Adds the tests of zipFile to the client of the selected node (the only client when there is
    /// one) and shows them; errors go to the log.
    /// </summary>
    public void Import(string zipFile)
    {
        if (SelectedRoot() is not { } root)
        {
            Io.Log.Warn("Select the client to import the performance tests into");
            return;
        }

        var result = new SharingFeature().ImportPerfTests(Io, zipFile, root.Client);
        if (result.IsError)
        {
            Io.Log.Error(result.ErrorValue);
            return;
        }

        Io.Log.Info($"Imported the performance tests of {Path.GetFileName(zipFile)} into {root.Client.Name}");
        root.Init();
        root.IsExpanded = true;
    }

    private PerfTestRootNode? SelectedRoot()
    {
        var roots = _explorer.GetRootNodes().ToArray();
        if (_explorer.SelectedItem is NodeBase node)
        {
            while (node.Parent != null) node = node.Parent;
            if (node is PerfTestRootNode root) return root;
        }

        return roots.Length == 1 ? roots[0] : null;
    }

    private void OnAddPerfTest()
    {
        var selected = SelectedRoot();
        var clients = _explorer.GetRootNodes()
            .Select(r => r.Client)
            .Where(c => c.Methods.Length > 0)
            .OrderBy(c => c.Path != selected?.ClientPath)
            .ToArray();
        if (clients.Length == 0)
        {
            Io.Log.Warn("Add a client with methods first: a performance test calls one of them");
            return;
        }

        var folder = _explorer.SelectedItem as PerfTestFolderNode;
        var rootPath = folder != null && selected?.ClientPath == clients[0].Path ? folder.FullPath : "";
        GlobalHub.publish(new OpenOverlayMessage(new AddGrpcPerfTestOverlayViewModel(clients, rootPath)));
    }

    private async Task OnImport()
    {
        var (selected, files) = await DialogUtils.OpenFile("Import performance tests", "Zip (*.zip)", ["*.zip"], false);
        if (selected)
        {
            Import(files[0]);
        }
    }
}
