namespace Talvono.ViewModels.MainMenu;

/// <summary>
/// An entry of the left menu: its title and the buttons shown beside the title when it is selected.
/// </summary>
public abstract class MenuItemViewModel : ViewModelBase
{
    protected MenuItemViewModel(string name, ViewModelBase? subMenus = null)
    {
        Name = name;
        SubMenus = subMenus;
    }

    public string Name { get; }

    public ViewModelBase? SubMenus { get; }

    public override void Dispose()
    {
        SubMenus?.Dispose();
        base.Dispose();
    }
}
