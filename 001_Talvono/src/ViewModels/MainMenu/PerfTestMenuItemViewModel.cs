namespace Talvono.ViewModels.MainMenu;

public class PerfTestMenuItemViewModel : MenuItemViewModel
{
    public PerfTestMenuItemViewModel(Action hide) : base("Perf tests", new PerfTestSubMenuViewModel(hide))
    {
    }
}
