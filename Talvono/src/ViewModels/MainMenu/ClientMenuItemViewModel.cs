/*
 * The Clients menu entry creates one client explorer, hands it to both its sub-menu and its
 * Explorer property, and disposes it along with the entry.
 */
using Talvono.ViewModels.Explorer.Client;

namespace Talvono.ViewModels.MainMenu;

public class ClientMenuItemViewModel : MenuItemViewModel
{
    public ClientMenuItemViewModel(Action hide) : this(hide, new ClientExplorerViewModel())
    {
    }

    private ClientMenuItemViewModel(Action hide, ClientExplorerViewModel explorer)
        : base("Clients", new ClientSubMenuViewModel(hide, explorer))
    {
        Explorer = explorer;
    }

    public ClientExplorerViewModel Explorer { get; }

    public override void Dispose()
    {
        Explorer.Dispose();
        base.Dispose();
    }
}
