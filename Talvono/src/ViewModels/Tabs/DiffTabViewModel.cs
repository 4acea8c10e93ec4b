using Talvono.Core.Cs.Diff;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// A diff shown side by side: the left text (the expected one) beside the right (the actual one).
/// </summary>
public sealed class DiffTabViewModel : TabViewModelBase
{
    public DiffTabViewModel(string title, Diff diff, string leftHeader, string rightHeader)
    {
        Title = title;
        Diff = diff;
        LeftHeader = leftHeader;
        RightHeader = rightHeader;
        var changed = diff.Sections.Count(s => s.Status != DiffStatus.Same);
        SubTitle = changed == 0 ? "No differences" : $"{changed} changed {(changed == 1 ? "section" : "sections")}";
    }

    public Diff Diff { get; }

    public string LeftHeader { get; }

    public string RightHeader { get; }

    public override string Title { get; }

    public override string SubTitle { get; }
}
