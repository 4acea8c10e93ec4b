using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Utils;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.TestSet;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.MainMenu;

public class TestSetSubMenuViewModel : ViewModelBase
{
    private readonly TestSetExplorerViewModel _explorer;

    public TestSetSubMenuViewModel(Action hide, TestSetExplorerViewModel explorer)
    {
        _explorer = explorer;
        AddCommand = CreateCommand(OnAdd);
        ImportCommand = CreateCommand(OnImport);
        HideCommand = CreateCommand(hide);
    }

    /// <summary>
    /// Opens the overlay that adds a test set: to the selected folder, else to the test set folder of
    /// the selected client, else of the first client.
    /// </summary>
    public ICommand AddCommand { get; }

    /// <summary>
    /// Adds the test sets exported to a zip file to the selected client.
    /// </summary>
    public ICommand ImportCommand { get; }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }

    /// <summary>
    /// Adds the test sets of zipFile to the client of the selected node (the only client when there
    /// is one) and shows them; errors go to the log.
    /// </summary>
    public void Import(string zipFile)
    {
        if (SelectedRoot() is not { } root)
        {
            Io.Log.Warn("Select the client to import the test sets into");
            return;
        }

        var result = new SharingFeature().ImportTestSets(Io, zipFile, root.Client);
        if (result.IsError)
        {
            Io.Log.Error(result.ErrorValue);
            return;
        }

        Io.Log.Info($"Imported the test sets of {Path.GetFileName(zipFile)} into {root.Client.Name}");
        root.Init();
        root.IsExpanded = true;
    }

    private TestSetRootNode? SelectedRoot()
    {
        var roots = _explorer.GetRootNodes().ToArray();
        if (_explorer.SelectedItem is NodeBase node)
        {
            while (node.Parent != null) node = node.Parent;
            if (node is TestSetRootNode root) return root;
        }

        return roots.Length == 1 ? roots[0] : null;
    }

    /// <summary>
    /// The clients are read again, so that the overlay lists the functional tests added since the
    /// tree was filled.
    /// </summary>
    private void OnAdd()
    {
        var selected = SelectedRoot();
        var clients = _explorer.GetRootNodes()
            .Select(r => r.Client with { FuncTests = FuncTestStructure.getFuncTests(Io, r.ClientPath) })
            .OrderBy(c => c.Path != selected?.ClientPath)
            .ToArray();
        if (clients.Length == 0)
        {
            Io.Log.Warn("Add a client with functional tests first: a test set runs them");
            return;
        }

        var folder = _explorer.SelectedItem as TestSetFolderNode;
        var rootPath = folder != null && selected?.ClientPath == clients[0].Path ? folder.FullPath : "";
        GlobalHub.publish(new OpenOverlayMessage(new AddGrpcTestSetOverlayViewModel(clients, rootPath)));
    }

    private async Task OnImport()
    {
        var (selected, files) = await DialogUtils.OpenFile("Import test sets", "Zip (*.zip)", ["*.zip"], false);
        if (selected)
        {
            Import(files[0]);
        }
    }
}
