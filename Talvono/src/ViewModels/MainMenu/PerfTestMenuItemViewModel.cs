/*
 * The private constructor lets a single new explorer be shared by the sub-menu and the Explorer
 * property. Dispose frees the explorer before the base disposes the sub-menu.
 */
using Talvono.ViewModels.Explorer.PerfTest;

namespace Talvono.ViewModels.MainMenu;

public class PerfTestMenuItemViewModel : MenuItemViewModel
{
    public PerfTestMenuItemViewModel(Action hide) : this(hide, new PerfTestExplorerViewModel())
    {
    }

    private PerfTestMenuItemViewModel(Action hide, PerfTestExplorerViewModel explorer)
        : base("Perf tests", new PerfTestSubMenuViewModel(hide, explorer))
    {
        Explorer = explorer;
    }

    public PerfTestExplorerViewModel Explorer { get; }

    public override void Dispose()
    {
        Explorer.Dispose();
        base.Dispose();
    }
}
