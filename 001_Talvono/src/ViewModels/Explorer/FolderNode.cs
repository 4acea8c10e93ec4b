using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A folder in a tree: Init lists its sub-folders and files; it is renamed in place, cut, copied,
/// pasted into and deleted.
/// </summary>
public class FolderNode : NodeBase
{
    private string _fullPath;
    private string _tempTitle;
    private bool _isEditing;

    public FolderNode(string dirPath)
    {
        _fullPath = dirPath;
        Title = Path.GetFileName(Path.TrimEndingDirectorySeparator(dirPath));
        _tempTitle = Title;
        Icon = Application.Current?.FindResource("Icon.Folder") as Geometry;
        RenameCommand = CreateCommand(StartEdit);
        CutCommand = CreateCommand(() => GlobalHub.publish(new CutCopyNodeMessage([FullPath], [this], false, true)));
        CopyCommand = CreateCommand(() => GlobalHub.publish(new CutCopyNodeMessage([FullPath], [this], false)));
        PasteCommand = CreateCommand(() => GlobalHub.publish(new PasteNodeMessage(this)));
        DeleteCommand = CreateCommand(OnDelete);
    }

    public string FullPath
    {
        get => _fullPath;
        private set => RaiseAndSetIfChanged(ref _fullPath, value);
    }

    /// <summary>
    /// The name being typed while IsEditing.
    /// </summary>
    public string TempTitle
    {
        get => _tempTitle;
        set => RaiseAndSetIfChanged(ref _tempTitle, value);
    }

    public bool IsEditing
    {
        get => _isEditing;
        private set => RaiseAndSetIfChanged(ref _isEditing, value);
    }

    public bool CanDelete { get; protected set; } = true;

    public Geometry? Icon { get; }

    public ICommand RenameCommand { get; }

    public ICommand CutCommand { get; }

    public ICommand CopyCommand { get; }

    public ICommand PasteCommand { get; }

    public ICommand DeleteCommand { get; }

    /// <summary>
    /// The files Init lists.
    /// </summary>
    protected virtual string FilePattern => "*";

    /// <summary>
    /// Lists the sub-folders, then the files, each by name.
    /// </summary>
    public override void Init()
    {
        Clear();
        if (!Io.Dir.Exists(FullPath))
        {
            return;
        }

        foreach (var dir in Io.Dir.GetDirectories(FullPath).Order())
        {
            var folder = CreateFolderNode(dir);
            folder.Init();
            AddItem(folder);
        }

        foreach (var file in Io.Dir.GetFiles(FullPath, FilePattern, SearchOption.TopDirectoryOnly).Order())
        {
            if (CreateFileNode(file) is { } node)
            {
                node.Init();
                AddItem(node);
            }
        }
    }

    /// <summary>
    /// Renames the folder to TempTitle; a name that is empty, not allowed or taken leaves it as it is.
    /// </summary>
    public void EndEdit()
    {
        if (!IsEditing)
        {
            return;
        }

        IsEditing = false;
        var name = TempTitle.Trim();
        var newPath = Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(FullPath))!, name);
        if (name == Title || name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
            File.Exists(newPath) || Directory.Exists(newPath))
        {
            TempTitle = Title;
            return;
        }

        Exec(() =>
        {
            Directory.Move(FullPath, newPath);
            UpdateFolderPath(newPath);
        });
    }

    public void CancelEdit()
    {
        IsEditing = false;
        TempTitle = Title;
    }

    /// <summary>
    /// The folder now lies at newPath: its title and the paths of everything below it follow.
    /// </summary>
    public void UpdateFolderPath(string newPath)
    {
        var oldPath = FullPath;
        FullPath = newPath;
        Title = Path.GetFileName(Path.TrimEndingDirectorySeparator(newPath));
        TempTitle = Title;
        foreach (var item in Items)
        {
            switch (item)
            {
                case FolderNode folder:
                    folder.UpdateFolderPath(Path.Combine(newPath, Path.GetRelativePath(oldPath, folder.FullPath)));
                    break;
                case FileNode file:
                    file.UpdateFilePath(Path.Combine(newPath, Path.GetRelativePath(oldPath, file.FullPath)));
                    break;
            }
        }
    }

    /// <summary>
    /// A node of the same kind as this one.
    /// </summary>
    protected virtual FolderNode CreateFolderNode(string dirPath) =>
        (FolderNode)Activator.CreateInstance(GetType(), dirPath)!;

    /// <summary>
    /// The file node beside this kind of folder node (FooFolderNode lists FooFileNode), or none.
    /// </summary>
    protected virtual FileNode? CreateFileNode(string filePath)
    {
        var name = GetType().FullName!;
        var fileType = name.EndsWith("FolderNode", StringComparison.Ordinal)
            ? GetType().Assembly.GetType(name[..^"FolderNode".Length] + "FileNode")
            : null;
        return fileType != null && typeof(FileNode).IsAssignableFrom(fileType)
            ? (FileNode)Activator.CreateInstance(fileType, filePath)!
            : null;
    }

    private void StartEdit()
    {
        TempTitle = Title;
        IsEditing = true;
    }

    private void OnDelete()
    {
        Io.Dir.Delete(FullPath, true);
        Parent?.Items.Remove(this);
    }
}
