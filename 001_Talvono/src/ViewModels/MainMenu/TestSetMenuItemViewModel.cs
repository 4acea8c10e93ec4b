namespace Talvono.ViewModels.MainMenu;

public class TestSetMenuItemViewModel : MenuItemViewModel
{
    public TestSetMenuItemViewModel(Action hide) : base("Test sets", new TestSetSubMenuViewModel(hide))
    {
    }
}
