namespace Talvono.ViewModels.MainMenu;

public class ClientMenuItemViewModel : MenuItemViewModel
{
    public ClientMenuItemViewModel(Action hide) : base("Clients", new ClientSubMenuViewModel(hide))
    {
    }
}
