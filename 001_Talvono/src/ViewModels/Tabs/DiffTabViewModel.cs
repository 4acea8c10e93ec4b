using Avalonia.Media;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// A diff shown side by side: the left text (the expected one) beside the right (the actual one).
/// </summary>
public sealed class DiffTabViewModel : ViewModelBase, ITabViewModel
{
    public DiffTabViewModel(string title, Diff diff, string leftHeader, string rightHeader)
    {
        Title = title;
        Diff = diff;
        LeftHeader = leftHeader;
        RightHeader = rightHeader;
        var changed = diff.Sections.Count(s => s.Status != DiffStatus.Same);
        SubTitle = changed == 0 ? "No differences" : $"{changed} changed {(changed == 1 ? "section" : "sections")}";
        CloseCommand = CreateCommand(() => GlobalHub.publish(new CloseTabMessage(this)));
        CloseAllOthersCommand = CreateCommand(() => GlobalHub.publish(new CloseAllOtherTabsMessage(this)));
        CloseAllCommand = CreateCommand(() => GlobalHub.publish(new CloseAllTabsMessage()));
        OpenInWindowCommand = CreateCommand(OpenInWindow);
    }

    public Diff Diff { get; }

    public string LeftHeader { get; }

    public string RightHeader { get; }

    public string Title { get; }

    public string SubTitle { get; }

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
