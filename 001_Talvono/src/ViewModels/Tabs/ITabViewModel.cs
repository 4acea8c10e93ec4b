using Avalonia.Media;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// Content shown in a tab of the main window or in a child window; disposed when its tab closes.
/// </summary>
public interface ITabViewModel : IDisposable
{
    string Title { get; }

    string SubTitle { get; }

    bool HasIcon { get; }

    Geometry? Icon { get; }

    ICommand CloseCommand { get; }

    ICommand CloseAllOthersCommand { get; }

    ICommand CloseAllCommand { get; }

    ICommand OpenInWindowCommand { get; }
}
