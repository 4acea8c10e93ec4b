/*
 * Explorer tree for performance tests across client groups, kept in step with the disk through the
 * global message hub. File-change messages are handled under a static lock on the UI thread, where
 * OnFileChangedInternal sorts them by extension. Perf-test and report files are updated through
 * FileChange helpers. Paths with no extension are treated as folders and go to a FolderChange
 * bound to the owning root. Show-perf-test messages wait briefly, then find the matching file node
 * and publish a tab for it.
 */
using System.Reactive;
using System.Windows.Input;
using Avalonia.Threading;
using Microsoft.FSharp.Core;
using ReactiveUI;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels.Explorer.PerfTest;

public class PerfTestExplorerViewModel : ExplorerViewModel<PerfTestRootNode>
{
    /// <summary>
    /// Static, so every instance of this view model shares it and file-change handling is
    /// serialized across all of them.
    /// </summary>
    private static readonly object FileSystemHandlerLock = new();

    /// <summary>
    /// Overrides the base list with perf-test files and reports, the same two extensions
    /// OnFileChangedInternal accepts.
    /// </summary>
    protected override string[] SupportedExtensions { get; } = [Ext.perfTestExt, Ext.reportExt];

    public PerfTestExplorerViewModel()
    {
        // Both subscriptions are passed to MarkForCleanup, which ties them to this view model.
        GlobalHub.subscribeTask<ShowPerfTestMessage>(OnShowPerfTest).Then(MarkForCleanup);
        GlobalHub.subscribe<FileChangeMessage>(OnFileChanged).Then(MarkForCleanup);
        EditCommand = CreateCommand(OnEdit);
    }

    public ICommand EditCommand { get; }

    protected override MultiNodeFile CreateMultiNodeFile(IExplorerItem[] items, ClientGroup client)
        => new MultiNodePerfTestFiles(items, client);

    protected override NodeBase CreateMultiNodeFolder(IExplorerItem[] items, ClientGroup client) =>
        new MultiNodePerfTestFolders(items, client);

    private async Task OnShowPerfTest(ShowPerfTestMessage arg)
    {
        // Waits 150 ms, then searches on the UI thread. Nothing opens if no root has the message's
        // client path or no perf-test file node has its full path.
        await Task.Delay(150);

        Dispatcher.UIThread.Invoke(() =>
        {
            var root = Items.Cast<PerfTestRootNode>().FirstOrDefault(t => t.Client.Path == arg.Client.Path);
            if (root == null) return;

            var node = root.FindChildNode(c => c is PerfTestFileNode t && t.FullPath == arg.FullPath);
            if (node == null) return;

            // The pattern match skips publishing when TabFactory returns null for the node.
            if (TabFactory.From(node, Io) is { } tab) GlobalHub.publish(new OpenTabMessage(tab));
        });
    }

    protected override PerfTestRootNode CreateRootNode(ClientGroup cg, Type? type = null)
    {
        return new PerfTestRootNode(cg, type);
    }

    private void OnFileChanged(FileChangeMessage obj)
    {
        // The lock stays held while Invoke runs the handler synchronously on the UI thread, so
        // concurrent messages are applied one at a time.
        lock (FileSystemHandlerLock)
        {
            Dispatcher.UIThread.Invoke(() => OnFileChangedInternal(obj));
        }
    }

    /// <summary>
    /// Acts on the selected node under each root. A file or folder starts a rename, and a selected
    /// root opens its client configuration. A null or any other node type is ignored.
    /// </summary>
    private void OnEdit()
    {
        foreach (var item in Items)
        {
            var selected = item.FindSelected();
            switch (selected)
            {
                case FileNode file:
                    file.RenameCommand.Execute(System.Reactive.Unit.Default);
                    break;
                case FolderNode folder:
                    folder.RenameCommand.Execute(System.Reactive.Unit.Default);
                    break;
                case PerfTestRootNode root:
                    root.OpenClientConfigCommand.Execute(System.Reactive.Unit.Default);
                    break;
            }
        }
    }

    /// <summary>
    /// Chooses by extension first and then by change type. Each branch walks an array copy of the
    /// roots with NodeWalker, passing an action plus a filter that limits which nodes it acts on.
    /// </summary>
    private void OnFileChangedInternal(FileChangeMessage obj)
    {
        var extension = Path.GetExtension(obj.FullPath);

        if (extension == Ext.perfTestExt || extension == Ext.reportExt)
        {
            if (obj.ChangeType == WatcherChangeTypes.Changed)
            {
                // Content changes and deletions act only on leaf nodes, meaning nodes with no
                // children.
                NodeWalker.Walk(Items.ToArray(), obj,
                    FileChange<PerfTestRootNode, PerfTestFileNode>.FileModified, i => i.Items.Count == 0);
            }

            if (obj.ChangeType == WatcherChangeTypes.Deleted)
            {
                NodeWalker.Walk(Items.ToArray(), obj,
                    FileChange<PerfTestRootNode, PerfTestFileNode>.Delete, i => i.Items.Count == 0);
            }

            if (obj.ChangeType == WatcherChangeTypes.Renamed)
            {
                // Renames act only on perf-test file nodes, and getPerfPath is supplied to the
                // rename helper.
                NodeWalker.Walk(Items.ToArray(), obj,
                    (i, msg) => FileChange<PerfTestRootNode, PerfTestFileNode>.Rename(i, msg,
                        Talvono.Core.PerfTestStructure.getPerfPath), i => i is PerfTestFileNode);
            }

            if (obj.ChangeType == WatcherChangeTypes.Created)
            {
                // A new file can be placed under a root or any folder node. The helper gets a
                // PerfTestFileNode factory and the perf path resolver.
                NodeWalker.Walk(Items.ToArray(), obj,
                    (i, msg) => FileChange<PerfTestRootNode, PerfTestFileNode>.Create(i, msg,
                        path => new PerfTestFileNode(path), path => Talvono.Core.PerfTestStructure.getPerfPath(path)
                    ), i => i is PerfTestRootNode || i is FolderNode);
            }
        }

        // An empty extension is taken to mean a directory, so a file with no extension also lands
        // in this branch.
        if (extension == "")
        {
            // Only the root whose client folder holds the changed path handles folder changes.
            var rootNode =
                GetRootNodes().FirstOrDefault(c => obj.FullPath.StartsWith(c.ClientPath + Path.DirectorySeparatorChar));

            // No root matches a path outside every client folder. Appending the separator keeps
            // client path /a from claiming /ab/x.
            if (rootNode != null)
            {
                // The FolderChange is bound to this root and to its perf-test directory.
                var rootFilePath = Talvono.Core.PerfTestStructure.getPerfPath(rootNode.ClientPath);
                var folderChange = new FolderChange<PerfTestFolderNode>(rootNode, rootFilePath);
                if (obj.ChangeType == WatcherChangeTypes.Deleted)
                {
                    NodeWalker.Walk(Items.ToArray(), obj, folderChange.Delete,
                        i => i is FolderNode);
                }

                if (obj.ChangeType == WatcherChangeTypes.Renamed)
                {
                    NodeWalker.Walk(Items.ToArray(), obj, folderChange.Rename,
                        i => i is FolderNode);
                }

                if (obj.ChangeType == WatcherChangeTypes.Created)
                {
                    // Folder creation acts only on root nodes, while deletes and renames act on
                    // folder nodes.
                    NodeWalker.Walk(Items.ToArray(), obj,
                        (i, msg) =>
                            folderChange.Create(i, msg, path => new PerfTestFolderNode(path)),
                        i => i is PerfTestRootNode);
                }
            }
        }
    }

    /// <summary>
    /// A client's root directory is its perf-test path.
    /// </summary>
    protected override string GetRootFilePath(string clientPath)
    {
        return Talvono.Core.PerfTestStructure.getPerfPath(clientPath);
    }
}
