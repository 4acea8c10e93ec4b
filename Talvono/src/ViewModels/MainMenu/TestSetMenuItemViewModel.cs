using Talvono.ViewModels.Explorer.TestSet;

namespace Talvono.ViewModels.MainMenu;

public class TestSetMenuItemViewModel : MenuItemViewModel
{
    private bool _isLoaded = true;

    public TestSetMenuItemViewModel(Action hide) : this(hide, new TestSetExplorerViewModel())
    {
    }

    private TestSetMenuItemViewModel(Action hide, TestSetExplorerViewModel explorer)
        : base("Test sets", new TestSetSubMenuViewModel(hide, explorer))
    {
        Explorer = explorer;
        Explorer.SubscribeTo(x => x.IsBusy, vm => IsLoaded = !vm.IsBusy);
    }

    public TestSetExplorerViewModel Explorer { get; }

    /// <summary>
    /// False while the tree is being filled again (a client compiles): the tree takes no input then.
    /// </summary>
    public bool IsLoaded
    {
        get => _isLoaded;
        private set => RaiseAndSetIfChanged(ref _isLoaded, value);
    }

    public override void Dispose()
    {
        Explorer.Dispose();
        base.Dispose();
    }
}
