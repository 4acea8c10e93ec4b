using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tabs of the main window, opened and closed through the tab messages of the global hub.
/// </summary>
public class TabHostViewModel : ViewModelBase
{
    private readonly Func<ITabViewModel, bool> _showInWindow;
    private ITabViewModel? _selectedItem;

    /// <summary>
    /// showInWindow: brings to the front a child window that shows what a tab shows (the same Id, in
    /// another tab view model); false when there is none.
    /// </summary>
    public TabHostViewModel(Func<ITabViewModel, bool>? showInWindow = null)
    {
        _showInWindow = showInWindow ?? (_ => false);
        SubscribeOnUiThread<OpenTabMessage>(m => Open(m.Tab));
        SubscribeOnUiThread<CloseTabMessage>(m => Close(m.Tab));
        SubscribeOnUiThread<CloseAllOtherTabsMessage>(m => CloseAll(t => t != m.Tab));
        SubscribeOnUiThread<CloseAllTabsMessage>(_ => CloseAll(_ => true));
        SubscribeOnUiThread<RemoveTabMessage>(m => Items.Remove(m.Tab));
        SubscribeOnUiThread<ClientDeletedMessage>(m => CloseAll(t => IsOfClient(t, m.Client)));
    }

    public ObservableCollection<ITabViewModel> Items { get; } = [];

    public ITabViewModel? SelectedItem
    {
        get => _selectedItem;
        set => RaiseAndSetIfChanged(ref _selectedItem, value);
    }

    /// <summary>
    /// Adds the tab and selects it; when it, or one with its Id, is open already, selects that one,
    /// or shows its window, and disposes the new one.
    /// </summary>
    private void Open(ITabViewModel tab)
    {
        var open = Items.FirstOrDefault(t => t == tab || tab.Id is not null && t.Id == tab.Id);
        if (open is null && tab.Id is not null && _showInWindow(tab))
        {
            tab.Dispose();
            return;
        }

        if (open is null)
        {
            Items.Add(tab);
        }
        else if (open != tab)
        {
            tab.Dispose();
        }

        SelectedItem = open ?? tab;
    }

    /// <summary>
    /// Whether the tab shows something in the client's folder: a method, a request or a test of it.
    /// </summary>
    public static bool IsOfClient(ITabViewModel tab, ClientGroup client) =>
        tab.Id?.StartsWith(client.Path + Path.DirectorySeparatorChar) == true;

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
