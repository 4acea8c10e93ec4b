using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// A tab without an icon, with the commands every tab has: close it, close the others, close all,
/// and open it in a window of its own.
/// </summary>
public abstract class TabViewModelBase : ViewModelBase, ITabViewModel
{
    protected TabViewModelBase()
    {
        CloseCommand = CreateCommand(() => GlobalHub.publish(new CloseTabMessage(this)));
        CloseAllOthersCommand = CreateCommand(() => GlobalHub.publish(new CloseAllOtherTabsMessage(this)));
        CloseAllCommand = CreateCommand(() => GlobalHub.publish(new CloseAllTabsMessage()));
        OpenInWindowCommand = CreateCommand(OpenInWindow);
    }

    public abstract string Title { get; }

    public abstract string SubTitle { get; }

    /// <summary>
    /// See <see cref="ITabViewModel.Id"/>; null unless a kind of tab says what it shows.
    /// </summary>
    public virtual string? Id => null;

    public bool HasIcon => false;

    public Geometry? Icon => null;

    public ICommand CloseCommand { get; }

    public ICommand CloseAllOthersCommand { get; }

    public ICommand CloseAllCommand { get; }

    public ICommand OpenInWindowCommand { get; }

    private void OpenInWindow()
    {
        GlobalHub.publish(new RemoveTabMessage(this));
        GlobalHub.publish(new OpenChildWindowMessage(this));
    }
}
