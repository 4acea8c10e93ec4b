namespace Talvono.ViewModels.MainMenu;

public class ClientSubMenuViewModel : ViewModelBase
{
    public ClientSubMenuViewModel(Action hide)
    {
        HideCommand = CreateCommand(hide);
    }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }
}
