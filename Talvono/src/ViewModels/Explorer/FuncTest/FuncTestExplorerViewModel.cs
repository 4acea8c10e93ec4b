using System.Reactive;
using Avalonia.Controls;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels.Explorer.FuncTest;

/// <summary>
/// The functional tests of the project, one root per client, kept in step with the files on disk.
/// </summary>
public class FuncTestExplorerViewModel : ExplorerViewModel<FuncTestRootNode>
{
    public FuncTestExplorerViewModel()
    {
        RenameCommand = CreateCommand(OnRename);
        SubscribeOnUiThread<ShowFuncTestMessage>(m => ShowTest(m.FullPath, m.Client));
        SubscribeOnUiThread<FileChangeMessage>(OnFileChanged);
    }

    /// <summary>
    /// Renames the selected file or folder; on a client, opens its config.
    /// </summary>
    public ICommand RenameCommand { get; }

    protected override string[] SupportedExtensions { get; } = [Ext.funcTestExt];

    /// <summary>
    /// Shows the test file of client in the tree (adding its node when the tree does not have it yet)
    /// and opens it in a tab; the node, or null when the client is not in the tree.
    /// </summary>
    public FuncTestFileNode? ShowTest(string file, ClientGroup client)
    {
        var root = GetRootNodes().FirstOrDefault(r => r.ClientPath == client.Path);
        if (root is null)
        {
            return null;
        }

        if (FindTest(root, file) is null)
        {
            var dir = Path.GetDirectoryName(file)!;
            if (dir != Path.TrimEndingDirectorySeparator(root.TestsPath))
            {
                OnFileChanged(new FileChangeMessage(dir, dir, WatcherChangeTypes.Created));
            }

            OnFileChanged(new FileChangeMessage(file, file, WatcherChangeTypes.Created));
        }

        if (FindTest(root, file) is not { } node)
        {
            return null;
        }

        Exec(() => Reveal(node));
        if (TabFactory.From(node, Io) is { } tab)
        {
            GlobalHub.publish(new OpenTabMessage(tab));
        }

        return node;
    }

    /// <summary>
    /// Adds the tests of a zip written by an export to the client of the selected node (or to the only
    /// client) and shows them.
    /// </summary>
    public void Import(string zipFile)
    {
        var roots = GetRootNodes().ToArray();
        var root = SelectedItem is { } selected ? RootOf(selected) : roots.Length == 1 ? roots[0] : null;
        if (root is null)
        {
            Io.Log.Warn("Select the client to import the tests into");
            return;
        }

        var result = new SharingFeature().ImportFuncTests(Io, zipFile, root.Client);
        if (result.IsError)
        {
            Io.Log.Error(result.ErrorValue);
            return;
        }

        Io.Log.Info($"Imported the tests of {Path.GetFileName(zipFile)} into {result.ResultValue}");
        root.Init();
        root.IsExpanded = true;
    }

    protected override FuncTestRootNode CreateRootNode(ClientGroup cg, Type? type = null) => new(cg, type);

    protected override string GetRootFilePath(string clientPath) => FuncTestStructure.getTestsPath(clientPath);

    protected override MultiNodeFile CreateMultiNodeFile(IExplorerItem[] items, ClientGroup client) =>
        new MultiNodeFuncTestFiles(items, client);

    protected override NodeBase CreateMultiNodeFolder(IExplorerItem[] items, ClientGroup client) =>
        new MultiNodeFuncTestFolders(items, client);

    /// <summary>
    /// Expands the rows above node and selects it.
    /// </summary>
    private void Reveal(NodeBase node)
    {
        var path = new List<int>();
        for (var n = node; n.Parent is { } parent; n = parent)
        {
            path.Insert(0, parent.Items.IndexOf(n));
        }

        path.Insert(0, Items.IndexOf(RootOf(node)!));
        for (var depth = 1; depth < path.Count; depth++)
        {
            ExplorerTree.Expand(new IndexPath(path.Take(depth)));
        }

        ExplorerTree.RowSelection!.SelectedIndex = new IndexPath(path);
    }

    private static FuncTestFileNode? FindTest(FuncTestRootNode root, string file) =>
        root.FindChildNode(i => i is FuncTestFileNode f && f.FullPath == file) as FuncTestFileNode;

    private void OnRename()
    {
        switch (SelectedItem)
        {
            case FileNode file:
                file.RenameCommand.Execute(Unit.Default);
                break;
            case FolderNode folder:
                folder.RenameCommand.Execute(Unit.Default);
                break;
            case FuncTestRootNode root:
                root.OpenClientConfigCommand.Execute(Unit.Default);
                break;
        }
    }

    /// <summary>
    /// Test files update their nodes; paths without an extension are folders of a client's tests. A folder
    /// moved to another folder is the removal of the old node and a new node in the new folder.
    /// </summary>
    private void OnFileChanged(FileChangeMessage msg)
    {
        var extension = Path.GetExtension(msg.FullPath);
        if (extension != Ext.funcTestExt && extension != "")
        {
            return;
        }

        if (msg.ChangeType == WatcherChangeTypes.Renamed && extension == "" &&
            Path.GetDirectoryName(msg.FullPath) != Path.GetDirectoryName(msg.OldFullPath))
        {
            OnFileChanged(new FileChangeMessage(msg.OldFullPath, msg.OldFullPath, WatcherChangeTypes.Deleted));
            OnFileChanged(new FileChangeMessage(msg.FullPath, msg.FullPath, WatcherChangeTypes.Created));
            return;
        }

        if (extension == Ext.funcTestExt)
        {
            OnTestFileChanged(msg);
        }
        else
        {
            OnFolderChanged(msg);
        }
    }

    private void OnTestFileChanged(FileChangeMessage msg)
    {
        switch (msg.ChangeType)
        {
            case WatcherChangeTypes.Changed:
                NodeWalker.Walk(Items.ToArray(), msg, FileChange<FuncTestRootNode, FuncTestFileNode>.FileModified,
                    i => i is FuncTestFileNode);
                break;
            case WatcherChangeTypes.Deleted:
                NodeWalker.Walk(Items.ToArray(), msg, FileChange<FuncTestRootNode, FuncTestFileNode>.Delete,
                    i => i is FuncTestFileNode);
                break;
            case WatcherChangeTypes.Renamed:
                NodeWalker.Walk(Items.ToArray(), msg, (i, m) => FileChange<FuncTestRootNode, FuncTestFileNode>.Rename(i, m,
                    FuncTestStructure.getTestsPath), i => i is FuncTestFileNode);
                break;
            case WatcherChangeTypes.Created:
                NodeWalker.Walk(Items.ToArray(), msg,
                    (i, m) => FileChange<FuncTestRootNode, FuncTestFileNode>.Create(i, m,
                        path => new FuncTestFileNode(path), FuncTestStructure.getTestsPath),
                    i => i is FuncTestRootNode or FolderNode);
                break;
        }
    }

    private void OnFolderChanged(FileChangeMessage msg)
    {
        var root = GetRootNodes().FirstOrDefault(r => !Path.GetRelativePath(r.TestsPath, msg.FullPath).StartsWith(".."));
        if (root is null)
        {
            return;
        }

        var folderChange = new FolderChange<FuncTestFolderNode>(root, root.TestsPath);
        switch (msg.ChangeType)
        {
            case WatcherChangeTypes.Deleted:
                NodeWalker.Walk(root.Items.ToArray(), msg, folderChange.Delete, i => i is FolderNode);
                break;
            case WatcherChangeTypes.Renamed:
                NodeWalker.Walk(root.Items.ToArray(), msg, folderChange.Rename, i => i is FolderNode);
                break;
            case WatcherChangeTypes.Created when Io.Dir.Exists(msg.FullPath):
                folderChange.Create(root, msg, path => new FuncTestFolderNode(path));
                break;
        }
    }
}
