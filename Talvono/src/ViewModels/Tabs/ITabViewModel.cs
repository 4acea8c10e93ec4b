using Avalonia.Media;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// Content shown in a tab of the main window or in a child window; disposed when its tab closes.
/// </summary>
public interface ITabViewModel : IDisposable
{
    string Title { get; }

    string SubTitle { get; }

    /// <summary>
    /// What the tab shows (a method, a file): opening a tab with the Id of an open one selects that
    /// one instead. Null: no other tab shows the same.
    /// </summary>
    string? Id => null;

    bool HasIcon { get; }

    Geometry? Icon { get; }

    ICommand CloseCommand { get; }

    ICommand CloseAllOthersCommand { get; }

    ICommand CloseAllCommand { get; }

    ICommand OpenInWindowCommand { get; }
}
