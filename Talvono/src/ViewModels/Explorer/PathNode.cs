using Talvono.Core.Infra.Actors;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A file or folder in a tree: it is renamed in place, cut, copied, pasted and deleted.
/// </summary>
public abstract class PathNode : NodeBase
{
    private string _fullPath;
    private string _tempTitle;
    private bool _isEditing;

    protected PathNode(string fullPath, bool isFile)
    {
        _fullPath = fullPath;
        Title = NameOf(fullPath);
        _tempTitle = Title;
        RenameCommand = CreateCommand(StartEdit);
        CutCommand = CreateCommand(() => GlobalHub.publish(new CutCopyNodeMessage([FullPath], [this], isFile, true)));
        CopyCommand = CreateCommand(() => GlobalHub.publish(new CutCopyNodeMessage([FullPath], [this], isFile)));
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

    public ICommand RenameCommand { get; }

    public ICommand CutCommand { get; }

    public ICommand CopyCommand { get; }

    public ICommand PasteCommand { get; }

    public ICommand DeleteCommand { get; }

    /// <summary>
    /// Renames the node to TempTitle; a name that is empty, not allowed or taken leaves it as it is.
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

        Exec(() => MoveTo(newPath));
    }

    public void CancelEdit()
    {
        IsEditing = false;
        TempTitle = Title;
    }

    /// <summary>
    /// Moves what the node stands for to newPath and follows it there.
    /// </summary>
    protected abstract void MoveTo(string newPath);

    /// <summary>
    /// Deletes what the node stands for from the disk.
    /// </summary>
    protected abstract void DeleteFromDisk();

    /// <summary>
    /// The node now stands for fullPath: its title follows.
    /// </summary>
    protected void SetPath(string fullPath)
    {
        FullPath = fullPath;
        Title = NameOf(fullPath);
        TempTitle = Title;
    }

    private static string NameOf(string path) => Path.GetFileName(Path.TrimEndingDirectorySeparator(path));

    private void StartEdit()
    {
        TempTitle = Title;
        IsEditing = true;
    }

    private void OnDelete()
    {
        DeleteFromDisk();
        Parent?.Items.Remove(this);
    }
}
