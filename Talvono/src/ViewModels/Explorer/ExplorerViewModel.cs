using System.Reactive;
using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Selection;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.MessageProject;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A tree with one root per client of the selected project: selection, cut, copy, paste and delete.
/// The roots follow the project, compiled, deleted and updated clients.
/// </summary>
public abstract class ExplorerViewModel<TRoot> : ViewModelBase where TRoot : RootNode
{
    private readonly TreeDataGridRowSelectionModel<IExplorerItem> _selection;
    private IExplorerItem? _selectedItem;
    private CutCopyNodeMessage? _clipboard;

    protected ExplorerViewModel()
    {
        ExplorerTree = new HierarchicalTreeDataGridSource<IExplorerItem>(Items)
        {
            Columns =
            {
                new HierarchicalExpanderColumn<IExplorerItem>(
                    new TemplateColumn<IExplorerItem>(null, "CellTemplate", null, new GridLength(1, GridUnitType.Star)),
                    i => i.Items, i => i.Items.Count > 0, i => i.IsExpanded),
                new TemplateColumn<IExplorerItem>(null, "CellActionTemplate", null, GridLength.Auto),
            },
        };
        _selection = new TreeDataGridRowSelectionModel<IExplorerItem>(ExplorerTree) { SingleSelect = false };
        _selection.SelectionChanged += OnSelectionChanged;
        ExplorerTree.Selection = _selection;

        CopyCommand = CreateCommand(() => OnCutCopy(false));
        CutCommand = CreateCommand(() => OnCutCopy(true));
        PasteCommand = CreateCommand(OnPasteSelected);
        DeleteCommand = CreateCommand(OnDelete);

        SubscribeOnUiThread<ProjectSelectedMessage>(m => Load(m.Project));
        SubscribeOnUiThread<ClientCompileMessage>(OnClientCompile);
        SubscribeOnUiThread<ClientDeletedMessage>(m => RemoveRoots(m.Client.Path));
        SubscribeOnUiThread<MsgClientUpdated>(OnClientUpdated);
        SubscribeOnUiThread<FileChangeMessage>(OnClientFolderChange);
        SubscribeOnUiThread<CutCopyNodeMessage>(OnCutCopyMessage);
        SubscribeOnUiThread<PasteNodeMessage>(OnPaste);
    }

    /// <summary>
    /// The roots.
    /// </summary>
    public ObservableCollection<IExplorerItem> Items { get; } = [];

    public HierarchicalTreeDataGridSource<IExplorerItem> ExplorerTree { get; }

    /// <summary>
    /// The selected node; several selected files or folders show as one multi-node.
    /// </summary>
    public IExplorerItem? SelectedItem
    {
        get => _selectedItem;
        private set => RaiseAndSetIfChanged(ref _selectedItem, value);
    }

    /// <summary>
    /// The project whose clients the tree shows.
    /// </summary>
    public Project? Project { get; private set; }

    public ICommand CopyCommand { get; }

    public ICommand CutCommand { get; }

    public ICommand PasteCommand { get; }

    /// <summary>
    /// Deletes the selection once the user confirms.
    /// </summary>
    public ICommand DeleteCommand { get; }

    /// <summary>
    /// Extensions of the files this tree shows; a paste takes only these.
    /// </summary>
    protected abstract string[] SupportedExtensions { get; }

    public IEnumerable<TRoot> GetRootNodes() => Items.OfType<TRoot>();

    /// <summary>
    /// Shows the clients of project, none of them compiled.
    /// </summary>
    public void Load(Project project)
    {
        Project = project;
        _selection.Clear();
        foreach (var root in GetRootNodes().ToArray())
        {
            root.Dispose();
        }

        Items.Clear();
        foreach (var client in ClientStructure.loadClients(Io, project))
        {
            Items.Add(NewRoot(client, null));
        }
    }

    /// <summary>
    /// Reads the client named clientName from the project again and shows it: a new root, or the
    /// existing one with the client read and, when given, its compiled class.
    /// </summary>
    public void ShowClient(string clientName, Type? clientType = null)
    {
        if (Project is null ||
            ClientStructure.loadClients(Io, Project).FirstOrDefault(c => c.Name == clientName) is not { } client)
        {
            return;
        }

        if (GetRootNodes().FirstOrDefault(r => r.ClientPath == client.Path) is { } root)
        {
            root.Client = client;
            if (clientType != null)
            {
                root.UpdateClientType(clientType);
            }

            return;
        }

        var index = GetRootNodes().Count(r => string.CompareOrdinal(r.Client.Name, clientName) < 0);
        Items.Insert(index, NewRoot(client, clientType));
    }

    public override void Dispose()
    {
        _selection.SelectionChanged -= OnSelectionChanged;
        foreach (var root in GetRootNodes())
        {
            root.Dispose();
        }

        base.Dispose();
    }

    protected abstract TRoot CreateRootNode(ClientGroup cg, Type? type = null);

    /// <summary>
    /// The folder of a client's files in this tree.
    /// </summary>
    protected abstract string GetRootFilePath(string clientPath);

    /// <summary>
    /// The node standing for several selected files; none by default.
    /// </summary>
    protected virtual MultiNodeFile? CreateMultiNodeFile(IExplorerItem[] items, ClientGroup client) => null;

    /// <summary>
    /// The node standing for several selected folders; none by default.
    /// </summary>
    protected virtual NodeBase? CreateMultiNodeFolder(IExplorerItem[] items, ClientGroup client) => null;

    /// <summary>
    /// The command that deletes item; null when item cannot be deleted from the tree.
    /// </summary>
    protected virtual ICommand? DeleteCommandOf(IExplorerItem item) => item switch
    {
        FileNode { CanDelete: true } file => file.DeleteCommand,
        FolderNode { CanDelete: true } folder => folder.DeleteCommand,
        MultiNodeFile files => files.DeleteCommand,
        MultiNodeFolder folders => folders.DeleteCommand,
        _ => null,
    };

    /// <summary>
    /// The root above node when it belongs to this tree.
    /// </summary>
    protected TRoot? RootOf(IExplorerItem item)
    {
        var node = item as NodeBase;
        while (node?.Parent != null)
        {
            node = node.Parent;
        }

        return node is TRoot root && Items.Contains(root) ? root : null;
    }

    private TRoot NewRoot(ClientGroup client, Type? clientType)
    {
        var root = CreateRootNode(client, clientType);
        root.Init();
        return root;
    }

    private void RemoveRoots(string clientPath)
    {
        foreach (var root in GetRootNodes().Where(r => r.ClientPath == clientPath).ToArray())
        {
            Items.Remove(root);
            root.Dispose();
        }
    }

    private void OnClientCompile(ClientCompileMessage msg)
    {
        IsBusy = msg.InProgress;
        if (!msg.InProgress)
        {
            ShowClient(msg.ClientName, msg.ClientType);
        }
    }

    private void OnClientUpdated(MsgClientUpdated msg)
    {
        foreach (var root in GetRootNodes().Where(r => r.ClientPath == msg.Client.Path))
        {
            root.Client = msg.Client;
        }
    }

    /// <summary>
    /// A client folder removed from the disk takes its root with it.
    /// </summary>
    private void OnClientFolderChange(FileChangeMessage msg)
    {
        if (msg.ChangeType == WatcherChangeTypes.Deleted)
        {
            RemoveRoots(msg.FullPath);
        }
    }

    private void OnSelectionChanged(object? sender, TreeSelectionModelSelectionChangedEventArgs<IExplorerItem> e)
    {
        foreach (var node in e.DeselectedItems.OfType<NodeBase>())
        {
            node.IsSelected = false;
        }

        foreach (var node in e.SelectedItems.OfType<NodeBase>())
        {
            node.IsSelected = true;
        }

        var selected = _selection.SelectedItems.OfType<IExplorerItem>().ToArray();
        var root = selected.Length > 1 ? RootOf(selected[0]) : null;
        SelectedItem = selected.Length switch
        {
            0 => null,
            1 => selected[0],
            _ when root is null => null,
            _ when selected.All(i => i is FileNode) => CreateMultiNodeFile(selected, root.Client),
            _ when selected.All(i => i is FolderNode) => CreateMultiNodeFolder(selected, root.Client),
            _ => null,
        };
    }

    private void OnCutCopy(bool isCut)
    {
        var selected = _selection.SelectedItems.OfType<NodeBase>().ToArray();
        if (selected.Length == 0)
        {
            return;
        }

        if (selected.All(i => i is FileNode))
        {
            var files = selected.Cast<FileNode>().ToArray();
            GlobalHub.publish(new CutCopyNodeMessage(files.Select(f => f.FullPath).ToArray(), files, true, isCut));
        }
        else if (selected.All(i => i is FolderNode))
        {
            var folders = selected.Cast<FolderNode>().ToArray();
            GlobalHub.publish(new CutCopyNodeMessage(folders.Select(f => f.FullPath).ToArray(), folders, false, isCut));
        }
    }

    private void OnPasteSelected()
    {
        if (SelectedItem is NodeBase node)
        {
            GlobalHub.publish(new PasteNodeMessage(node));
        }
    }

    /// <summary>
    /// Keeps what was cut or copied last in this tree (another tree's cut or copy empties it); cut nodes
    /// show as cut until the paste.
    /// </summary>
    private void OnCutCopyMessage(CutCopyNodeMessage msg)
    {
        SetCut(_clipboard, false);
        _clipboard = msg.Nodes is [var node, ..] && RootOf(node) is not null ? msg : null;
        SetCut(_clipboard, msg.IsCut);
    }

    /// <summary>
    /// Copies (or, after a cut, moves) the kept files or folders into the folder of the node pasted
    /// on, when that node is in this tree. A name already taken there gets a number.
    /// </summary>
    private void OnPaste(PasteNodeMessage msg)
    {
        var clipboard = _clipboard;
        if (clipboard == null || RootOf(msg.Source) is not { } root)
        {
            return;
        }

        var targetDir = msg.Source switch
        {
            FolderNode folder => folder.FullPath,
            FileNode file => Path.GetDirectoryName(file.FullPath)!,
            _ => GetRootFilePath(root.ClientPath),
        };
        Io.Dir.CreateDirectory(targetDir);

        foreach (var path in clipboard.PathsToCopy)
        {
            if (clipboard.IsFile)
            {
                if (!SupportedExtensions.Contains(Path.GetExtension(path)) ||
                    (clipboard.IsCut && Path.GetDirectoryName(path) == targetDir))
                {
                    continue;
                }

                var target = FreePath(targetDir, Path.GetFileName(path));
                if (clipboard.IsCut)
                {
                    File.Move(path, target);
                }
                else
                {
                    File.Copy(path, target);
                }
            }
            else
            {
                if (!Path.GetRelativePath(path, targetDir).StartsWith("..") ||
                    (clipboard.IsCut && Path.GetDirectoryName(path) == targetDir))
                {
                    continue;
                }

                var target = FreePath(targetDir, Path.GetFileName(path));
                if (clipboard.IsCut)
                {
                    Directory.Move(path, target);
                }
                else
                {
                    CopyFolder(path, target);
                }
            }
        }

        if (clipboard.IsCut)
        {
            SetCut(clipboard, false);
            _clipboard = null;
        }
    }

    private void OnDelete()
    {
        if (SelectedItem is not { } item || DeleteCommandOf(item) is not { } delete)
        {
            return;
        }

        var what = item is MultiNodeFile or MultiNodeFolder
            ? $"the {item.Items.Count} selected items"
            : ((NodeBase)item).Title;
        GlobalHub.publish(new OpenOverlayMessage(new OkayCancelOverlayViewModel("Delete",
            $"Delete {what}? This delete is permanent.", null, () => delete.Execute(Unit.Default))));
    }

    private static void SetCut(CutCopyNodeMessage? msg, bool isCut)
    {
        foreach (var node in msg?.Nodes ?? [])
        {
            node.IsCut = isCut;
        }
    }

    private static string FreePath(string dir, string name)
    {
        var target = Path.Combine(dir, name);
        for (var i = 2; File.Exists(target) || Directory.Exists(target); i++)
        {
            target = Path.Combine(dir, $"{Path.GetFileNameWithoutExtension(name)} ({i}){Path.GetExtension(name)}");
        }

        return target;
    }

    private static void CopyFolder(string source, string target)
    {
        Directory.CreateDirectory(target);
        foreach (var file in Directory.GetFiles(source))
        {
            File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
        }

        foreach (var dir in Directory.GetDirectories(source))
        {
            CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)));
        }
    }
}
