using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels;

/// <summary>
/// A tab's content shown in a window of its own.
/// </summary>
public class ChildWindowViewModel : ViewModelBase
{
    public ChildWindowViewModel(ITabViewModel content)
    {
        Content = content;
        DockCommand = CreateCommand(OnDock);
    }

    public ITabViewModel Content { get; }

    public string FooterText => Content.SubTitle;

    /// <summary>
    /// Closes the window; set by the window.
    /// </summary>
    public Action? WindowClose { get; set; }

    /// <summary>
    /// Brings the window to the front; set by the window.
    /// </summary>
    public Action? WindowActivate { get; set; }

    /// <summary>
    /// Moves the content back into a tab of the main window.
    /// </summary>
    public ICommand DockCommand { get; }

    private void OnDock()
    {
        GlobalHub.publish(new CloseChildWindowMessage(Content));
        GlobalHub.publish(new OpenTabMessage(Content));
    }
}
