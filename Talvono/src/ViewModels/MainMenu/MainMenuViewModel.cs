namespace Talvono.ViewModels.MainMenu;

/// <summary>
/// The left menu; the selected entry is shown in the side panel, which hides when none is selected.
/// </summary>
public class MainMenuViewModel : ViewModelBase
{
    private MenuItemViewModel? _selectedMenu;

    public MainMenuViewModel()
    {
        Items =
        [
            new ClientMenuItemViewModel(Hide),
            new FuncTestMenuItemViewModel(Hide),
            new PerfTestMenuItemViewModel(Hide),
            new TestSetMenuItemViewModel(Hide),
            new ServerMenuItemViewModel(),
            new ConfigMenuItemViewModel(),
            new InfoMenuItemViewModel(),
        ];
        _selectedMenu = Items[0];
    }

    public MenuItemViewModel[] Items { get; }

    public MenuItemViewModel? SelectedMenu
    {
        get => _selectedMenu;
        set
        {
            RaiseAndSetIfChanged(ref _selectedMenu, value);
            this.RaisePropertyChanged(nameof(HasSelection));
        }
    }

    public bool HasSelection => SelectedMenu != null;

    /// <summary>
    /// Whether the panel below the tabs shows.
    /// </summary>
    public bool CanShowMiscView { get; }

    public override void Dispose()
    {
        foreach (var item in Items)
        {
            item.Dispose();
        }

        base.Dispose();
    }

    private void Hide()
    {
        SelectedMenu = null;
    }
}
