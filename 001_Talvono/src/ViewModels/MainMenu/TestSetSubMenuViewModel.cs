namespace Talvono.ViewModels.MainMenu;

public class TestSetSubMenuViewModel : ViewModelBase
{
    public TestSetSubMenuViewModel(Action hide)
    {
        HideCommand = CreateCommand(hide);
    }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }
}
