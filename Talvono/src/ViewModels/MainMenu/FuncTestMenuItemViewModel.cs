/*
 * The private constructor lets a single new explorer be shared by the sub-menu and the Explorer
 * property. Dispose frees the explorer before the base disposes the sub-menu.
 */
using Talvono.ViewModels.Explorer.FuncTest;

namespace Talvono.ViewModels.MainMenu;

public class FuncTestMenuItemViewModel : MenuItemViewModel
{
    public FuncTestMenuItemViewModel(Action hide) : this(hide, new FuncTestExplorerViewModel())
    {
    }

    private FuncTestMenuItemViewModel(Action hide, FuncTestExplorerViewModel explorer)
        : base("Functional tests", new FuncTestSubMenuViewModel(hide, explorer))
    {
        Explorer = explorer;
    }

    public FuncTestExplorerViewModel Explorer { get; }

    public override void Dispose()
    {
        Explorer.Dispose();
        base.Dispose();
    }
}
