namespace Talvono.ViewModels.MainMenu;

public class FuncTestMenuItemViewModel : MenuItemViewModel
{
    public FuncTestMenuItemViewModel() : base("Functional tests")
    {
    }
}
