/*
 * Explorer tree for test sets across client groups, kept in step with the disk through the global
 * message hub. File-change messages are handled under a static lock on the UI thread, where
 * OnFileChangedInternal sorts them by extension. Test-set and report files are updated through
 * FileChange helpers. Paths with no extension are treated as folders and go to a FolderChange
 * bound to the owning root. Show-test-set messages first push the file through that same handler
 * as a creation and then open a tab for its node.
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

namespace Talvono.ViewModels.Explorer.TestSet;

public class TestSetExplorerViewModel : ExplorerViewModel<TestSetRootNode>
{
    /// <summary>
    /// Static, so every instance shares it and file-change handling is serialized across all of
    /// them.
    /// </summary>
    private static readonly object FileSystemHandlerLock = new();

    /// <summary>
    /// Overrides the base list with test-set files and reports, the same two extensions
    /// OnFileChangedInternal accepts.
    /// </summary>
    protected override string[] SupportedExtensions { get; } = [Ext.testSetExt, Ext.reportExt];

    public TestSetExplorerViewModel()
    {
        // The show handler is registered through SubscribeOnUiThread, while file changes go
        // through the plain subscription and reach the UI thread in OnFileChanged.
        SubscribeOnUiThread<ShowTestSetMessage>(OnShowTestSet);
        // The subscription is passed to MarkForCleanup, which ties it to this view model.
        GlobalHub.subscribe<FileChangeMessage>(OnFileChanged).Then(MarkForCleanup);
        EditCommand = CreateCommand(OnEdit);
    }

    public ICommand EditCommand { get; }

    protected override MultiNodeFile CreateMultiNodeFile(IExplorerItem[] items, ClientGroup client)
        => new MultiNodeTestSetFiles(items, client);

    protected override NodeBase CreateMultiNodeFolder(IExplorerItem[] items, ClientGroup client) =>
        new MultiNodeTestSetFolders(items, client);

    /// <summary>
    /// Finds the root whose client path matches the message, feeds a synthetic Created change for
    /// the file through OnFileChangedInternal, then searches that root. Nothing opens if the root
    /// or the file node is not found.
    /// </summary>
    private void OnShowTestSet(ShowTestSetMessage arg)
    {
        var root = Items.Cast<TestSetRootNode>().FirstOrDefault(t => t.Client.Path == arg.Client.Path);
        if (root == null) return;

        // A set just written may not be in the tree yet.
        OnFileChangedInternal(new FileChangeMessage(arg.FullPath, arg.FullPath, WatcherChangeTypes.Created));
        var node = root.FindChildNode(c => c is TestSetFileNode t && t.FullPath == arg.FullPath);
        if (node == null) return;

        // The pattern match skips publishing when TabFactory returns null for the node.
        if (TabFactory.From(node, Io) is { } tab) GlobalHub.publish(new OpenTabMessage(tab));
    }

    protected override TestSetRootNode CreateRootNode(ClientGroup cg, Type? type = null)
    {
        return new TestSetRootNode(cg, type);
    }

    private void OnFileChanged(FileChangeMessage obj)
    {
        lock (FileSystemHandlerLock)
        {
            // The lock stays held while Invoke runs the handler synchronously on the UI thread, so
            // concurrent messages are applied one at a time.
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
                case TestSetRootNode tsr:
                    tsr.OpenClientConfigCommand.Execute(System.Reactive.Unit.Default);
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

        if (extension == Ext.testSetExt || extension == Ext.reportExt)
        {
            if (obj.ChangeType == WatcherChangeTypes.Changed)
            {
                // Content changes and deletions act only on leaf nodes, meaning nodes with no
                // children.
                NodeWalker.Walk(Items.ToArray(), obj,
                    FileChange<TestSetRootNode, TestSetFileNode>.FileModified, i => i.Items.Count == 0);
            }

            if (obj.ChangeType == WatcherChangeTypes.Deleted)
            {
                NodeWalker.Walk(Items.ToArray(), obj,
                    FileChange<TestSetRootNode, TestSetFileNode>.Delete, i => i.Items.Count == 0);
            }

            if (obj.ChangeType == WatcherChangeTypes.Renamed)
            {
                // Renames act only on test-set file nodes, and getTestSetPath is supplied to the
                // rename helper.
                NodeWalker.Walk(Items.ToArray(), obj,
                    (i, msg) => FileChange<TestSetRootNode, TestSetFileNode>.Rename(i, msg,
                        Talvono.Core.TestSetStructure.getTestSetPath), i => i is TestSetFileNode);
            }

            if (obj.ChangeType == WatcherChangeTypes.Created)
            {
                // A new file can be placed under a root or any folder node. The helper gets a
                // TestSetFileNode factory and the test-set path resolver.
                NodeWalker.Walk(Items.ToArray(), obj,
                    (i, msg) => FileChange<TestSetRootNode, TestSetFileNode>.Create(i, msg,
                        path => new TestSetFileNode(path),
                        path => Talvono.Core.TestSetStructure.getTestSetPath(path)
                    ), i => i is TestSetRootNode || i is FolderNode);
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
                // The FolderChange is bound to this root and to its test-set directory.
                var rootFilePath = Talvono.Core.TestSetStructure.getTestSetPath(rootNode.ClientPath);
                var folderChange = new FolderChange<TestSetFolderNode>(rootNode, rootFilePath);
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
                            folderChange.Create(i, msg, path => new TestSetFolderNode(path)),
                        i => i is TestSetRootNode);
                }
            }
        }
    }

    /// <summary>
    /// A client's root directory is its test-set path.
    /// </summary>
    protected override string GetRootFilePath(string clientPath)
    {
        return Talvono.Core.TestSetStructure.getTestSetPath(clientPath);
    }
}
