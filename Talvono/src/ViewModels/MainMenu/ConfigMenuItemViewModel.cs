/*
 * A menu entry titled Config, with no sub-menu buttons.
 */
namespace Talvono.ViewModels.MainMenu;

public class ConfigMenuItemViewModel : MenuItemViewModel
{
    public ConfigMenuItemViewModel() : base("Config")
    {
    }
}
