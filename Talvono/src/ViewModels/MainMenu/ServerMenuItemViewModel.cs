/*
 * A menu entry titled Server, with no sub-menu buttons.
 */
namespace Talvono.ViewModels.MainMenu;

public class ServerMenuItemViewModel : MenuItemViewModel
{
    public ServerMenuItemViewModel() : base("Server")
    {
    }
}
