using Talvono.Messages;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tabs of the main window, opened and closed through the tab messages of the global hub.
/// </summary>
public class TabHostViewModel : ViewModelBase
{
    private ITabViewModel? _selectedItem;

    public TabHostViewModel()
    {
        SubscribeOnUiThread<OpenTabMessage>(m => Open(m.Tab));
        SubscribeOnUiThread<CloseTabMessage>(m => Close(m.Tab));
        SubscribeOnUiThread<CloseAllOtherTabsMessage>(m => CloseAll(t => t != m.Tab));
        SubscribeOnUiThread<CloseAllTabsMessage>(_ => CloseAll(_ => true));
        SubscribeOnUiThread<RemoveTabMessage>(m => Items.Remove(m.Tab));
    }

    public ObservableCollection<ITabViewModel> Items { get; } = [];

    public ITabViewModel? SelectedItem
    {
        get => _selectedItem;
        set => RaiseAndSetIfChanged(ref _selectedItem, value);
    }

    /// <summary>
    /// Adds the tab unless it is open already, and selects it.
    /// </summary>
    private void Open(ITabViewModel tab)
    {
        if (!Items.Contains(tab))
        {
            Items.Add(tab);
        }

        SelectedItem = tab;
    }

    private void Close(ITabViewModel tab)
    {
        if (Items.Remove(tab))
        {
            tab.Dispose();
        }
    }

    private void CloseAll(Func<ITabViewModel, bool> predicate)
    {
        foreach (var tab in Items.Where(predicate).ToArray())
        {
            Close(tab);
        }
    }
}
