using System.Reactive;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Explorer.Client;

/// <summary>
/// The clients of the project, each with its methods once compiled.
/// </summary>
public class ClientExplorerViewModel : ExplorerViewModel<ClientRootNode>
{
    protected override string[] SupportedExtensions { get; } = [Ext.requestFileExt];

    public ClientExplorerViewModel()
    {
        EditCommand = CreateCommand(OnEdit);
    }

    /// <summary>
    /// Renames the selected file or folder; on a client, opens its config.
    /// </summary>
    public ICommand EditCommand { get; }

    protected override ClientRootNode CreateRootNode(ClientGroup cg, Type? type = null) => new(cg, type);

    protected override string GetRootFilePath(string clientPath) => clientPath;

    protected override ICommand? DeleteCommandOf(IExplorerItem item) =>
        item is ClientRootNode root ? root.DeleteCommand : base.DeleteCommandOf(item);

    private void OnEdit()
    {
        switch (SelectedItem)
        {
            case FileNode file:
                file.RenameCommand.Execute(Unit.Default);
                break;
            case FolderNode folder:
                folder.RenameCommand.Execute(Unit.Default);
                break;
            case ClientRootNode root:
                root.OpenClientConfigCommand.Execute(Unit.Default);
                break;
        }
    }
}
