/*
 * Backs the buttons beside the functional-test menu entry: add a test, import tests from a zip
 * file, and hide the side panel. Adding reads the explorer's selection to choose the client and
 * folder the overlay starts with, then publishes a message to open it.
 */
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.Utils;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.FuncTest;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.MainMenu;

public class FuncTestSubMenuViewModel : ViewModelBase
{
    private readonly FuncTestExplorerViewModel _explorer;

    public FuncTestSubMenuViewModel(Action hide, FuncTestExplorerViewModel explorer)
    {
        _explorer = explorer;
        AddFuncTestCommand = CreateCommand(OnAddFuncTest);
        ImportCommand = CreateCommand(OnImport);
        HideCommand = CreateCommand(hide);
    }

    /// <summary>
    /// Opens the overlay that adds a functional test; the client and folder of the selected node come
    /// first.
    /// </summary>
    public ICommand AddFuncTestCommand { get; }

    /// <summary>
    /// Adds the functional tests of a zip file.
    /// </summary>
    public ICommand ImportCommand { get; }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }

    private void OnAddFuncTest()
    {
        var selected = _explorer.SelectedItem as NodeBase;
        // The root whose subtree holds the selected node, found by walking up parent links; null
        // when nothing is selected.
        var selectedRoot = selected is null ? null : _explorer.GetRootNodes().FirstOrDefault(r => IsIn(selected, r));
        // OrderBy is stable, so the selected client moves to the front and the rest keep tree
        // order; clients without methods are dropped afterwards.
        var clients = _explorer.GetRootNodes()
            .OrderBy(r => r == selectedRoot ? 0 : 1)
            .Select(r => r.Client)
            .Where(c => c.Methods.Length > 0)
            .ToArray();
        if (clients.Length == 0)
        {
            Io.Log.Warn("Add a client with methods first");
            return;
        }

        var folder = selected as FuncTestFolderNode;
        // The folder is kept only when it belongs to the first listed client; if the selected
        // client has no methods, another client comes first and the path stays empty.
        var rootPath = folder is not null && selectedRoot?.Client == clients[0] ? folder.FullPath : "";
        GlobalHub.publish(new OpenOverlayMessage(new AddGrpcFuncTestOverlayViewModel(clients, rootPath)));
    }

    private async Task OnImport()
    {
        var (selected, files) = await DialogUtils.OpenFile("Import functional tests", "Zip (*.zip)", ["*.zip"], false);
        if (selected)
        {
            _explorer.Import(files[0]);
        }
    }

    private static bool IsIn(NodeBase node, NodeBase root)
    {
        for (NodeBase? n = node; n != null; n = n.Parent)
        {
            if (n == root)
            {
                return true;
            }
        }

        return false;
    }
}
