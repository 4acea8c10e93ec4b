using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A file in a tree: it opens in a tab, is renamed in place, cut, copied, pasted and deleted.
/// </summary>
public class FileNode : NodeBase
{
    private string _fullPath;
    private string _tempTitle;
    private bool _isEditing;
    private Geometry? _icon;

    public FileNode(string fullPath)
    {
        _fullPath = fullPath;
        Title = Path.GetFileName(fullPath);
        _tempTitle = Title;
        OpenCommand = CreateCommand(OnOpen);
        OpenInWindowCommand = CreateCommand(OnOpenInWindow);
        RenameCommand = CreateCommand(StartEdit);
        CutCommand = CreateCommand(() => GlobalHub.publish(new CutCopyNodeMessage([FullPath], [this], true, true)));
        CopyCommand = CreateCommand(() => GlobalHub.publish(new CutCopyNodeMessage([FullPath], [this], true)));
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

    public Geometry? Icon
    {
        get => _icon;
        protected set
        {
            RaiseAndSetIfChanged(ref _icon, value);
            this.RaisePropertyChanged(nameof(HasIcon));
        }
    }

    public bool HasIcon => Icon != null;

    public ICommand OpenCommand { get; }

    public ICommand OpenInWindowCommand { get; }

    public ICommand RenameCommand { get; }

    public ICommand CutCommand { get; }

    public ICommand CopyCommand { get; }

    public ICommand PasteCommand { get; }

    public ICommand DeleteCommand { get; }

    /// <summary>
    /// Renames the file to TempTitle; a name that is empty, not allowed or taken leaves it as it is.
    /// </summary>
    public void EndEdit()
    {
        if (!IsEditing)
        {
            return;
        }

        IsEditing = false;
        var name = TempTitle.Trim();
        var newPath = Path.Combine(Path.GetDirectoryName(FullPath)!, name);
        if (name == Title || name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
            File.Exists(newPath) || Directory.Exists(newPath))
        {
            TempTitle = Title;
            return;
        }

        Exec(() =>
        {
            File.Move(FullPath, newPath);
            UpdateFilePath(newPath);
        });
    }

    public void CancelEdit()
    {
        IsEditing = false;
        TempTitle = Title;
    }

    /// <summary>
    /// The file now lies at fullPath, e.g. after a rename.
    /// </summary>
    public void UpdateFilePath(string fullPath)
    {
        FullPath = fullPath;
        Title = Path.GetFileName(fullPath);
        TempTitle = Title;
    }

    private void StartEdit()
    {
        TempTitle = Title;
        IsEditing = true;
    }

    private void OnOpen()
    {
        if (TabFactory.From(this, Io) is { } tab)
        {
            GlobalHub.publish(new OpenTabMessage(tab));
        }
    }

    private void OnOpenInWindow()
    {
        if (TabFactory.From(this, Io) is { } tab)
        {
            GlobalHub.publish(new OpenChildWindowMessage(tab));
        }
    }

    private void OnDelete()
    {
        File.Delete(FullPath);
        Parent?.Items.Remove(this);
    }
}
