namespace Talvono.ViewModels.MainMenu;

public class PerfTestSubMenuViewModel : ViewModelBase
{
    public PerfTestSubMenuViewModel(Action hide)
    {
        HideCommand = CreateCommand(hide);
    }

    public ICommand? AddPerfTestCommand { get; }

    public ICommand? ImportCommand { get; }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }
}
