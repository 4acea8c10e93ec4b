using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A file in a tree: it opens in a tab, is renamed in place, cut, copied, pasted and deleted.
/// </summary>
public class FileNode : PathNode
{
    private Geometry? _icon;

    public FileNode(string fullPath) : base(fullPath, true)
    {
        OpenCommand = CreateCommand(OnOpen);
        OpenInWindowCommand = CreateCommand(OnOpenInWindow);
    }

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

    /// <summary>
    /// The file now lies at fullPath, e.g. after a rename.
    /// </summary>
    public void UpdateFilePath(string fullPath) => SetPath(fullPath);

    protected override void MoveTo(string newPath)
    {
        File.Move(FullPath, newPath);
        UpdateFilePath(newPath);
    }

    protected override void DeleteFromDisk() => File.Delete(FullPath);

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
}
