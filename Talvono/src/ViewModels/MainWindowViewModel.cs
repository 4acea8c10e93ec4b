using Talvono.Core.Infra.Actors;
using Talvono.Core.Licensing;
using Talvono.Features;
using Talvono.Messages;
using Talvono.ViewModels.Footer;
using Talvono.ViewModels.MainMenu;
using Talvono.ViewModels.Overlay;
using Talvono.ViewModels.ProjectEnv;
using Talvono.ViewModels.Tabs;
using Talvono.Views;

namespace Talvono.ViewModels;

public class MainWindowViewModel : ViewModelBase
{
    // Tabs shown in child windows, each with its window's view model; used on the UI thread only.
    private readonly Dictionary<ITabViewModel, ChildWindowViewModel> _childWindows = new();
    private bool _isInitialized;

    public MainWindowViewModel()
    {
        ProjectMenuViewModel = new ProjectMenuViewModel();
        MainMenu = new MainMenuViewModel();
        TabHost = new TabHostViewModel(ShowInWindow);
        Footer = new FooterViewModel();
        Overlay = new OverlayHostViewModel();
    }

    public string Title => "Talvono";

    public string SubTitle => "Calls and tests gRPC services";

    /// <summary>
    /// Shown at the top of the window: the project menu.
    /// </summary>
    public ProjectMenuViewModel Header => ProjectMenuViewModel;

    public ProjectMenuViewModel ProjectMenuViewModel { get; }

    public MainMenuViewModel MainMenu { get; }

    public TabHostViewModel TabHost { get; }

    /// <summary>
    /// Shown below the tabs while MainMenu.CanShowMiscView.
    /// </summary>
    public ViewModelBase? MiscView { get; }

    public FooterViewModel Footer { get; }

    public OverlayHostViewModel Overlay { get; }

    /// <summary>
    /// The tabs of the main window and of the child windows.
    /// </summary>
    public IEnumerable<ITabViewModel> OpenTabs => TabHost.Items.Concat(_childWindows.Keys).ToArray();

    /// <summary>
    /// Loads the projects, watches the selected one and starts the licence check. Later calls do nothing.
    /// </summary>
    public void Init()
    {
        if (_isInitialized)
        {
            return;
        }

        _isInitialized = true;
        var startup = new StartupFeature();
        ProjectMenuViewModel.Load(startup.Load(Io));

        SubscribeOnUiThread<OpenChildWindowMessage>(OnOpenChildWindow);
        SubscribeOnUiThread<CloseChildWindowMessage>(OnCloseChildWindow);
        SubscribeOnUiThread<ChildWindowClosedMessage>(OnChildWindowClosed);
        // The windows of a deleted client's tabs close, taking their tabs with them.
        SubscribeOnUiThread<ClientDeletedMessage>(m => _childWindows
            .Where(w => TabHostViewModel.IsOfClient(w.Key, m.Client)).Select(w => w.Value).ToList()
            .ForEach(w => w.WindowClose?.Invoke()));
        SubscribeOnUiThread<LicenseUpdatedMessage>(m => GlobalHub.publish(new OpenOverlayMessage(new InvalidLicenseOverlayViewModel(m))));

        startup.TryRegister(AppLicense.current())
            .ContinueWith(t => Io.Log.Error(t.Exception!.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
    }

    public override void Dispose()
    {
        ProjectMenuViewModel.Dispose();
        MainMenu.Dispose();
        TabHost.Dispose();
        Footer.Dispose();
        Overlay.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// One window or tab per Id: a window that shows the same comes to the front instead, and a tab
    /// that shows the same moves into the new window.
    /// </summary>
    private void OnOpenChildWindow(OpenChildWindowMessage msg)
    {
        var content = msg.Content;
        if (_childWindows.TryGetValue(content, out var shown))
        {
            shown.WindowActivate?.Invoke();
            return;
        }

        if (ShowInWindow(content))
        {
            content.Dispose();
            return;
        }

        if (content.Id is not null && TabHost.Items.FirstOrDefault(t => t != content && t.Id == content.Id) is { } open)
        {
            TabHost.Items.Remove(open);
            content.Dispose();
            content = open;
        }

        var vm = new ChildWindowViewModel(content);
        _childWindows[content] = vm;
        new ChildWindow(vm).Show();
    }

    /// <summary>
    /// Brings to the front the window of another tab view model with the Id of tab; false when there
    /// is none.
    /// </summary>
    private bool ShowInWindow(ITabViewModel tab)
    {
        var window = _childWindows.FirstOrDefault(w => w.Key != tab && tab.Id is not null && w.Key.Id == tab.Id).Value;
        window?.WindowActivate?.Invoke();
        return window is not null;
    }

    /// <summary>
    /// Closes the window without disposing its tab, which lives on elsewhere.
    /// </summary>
    private void OnCloseChildWindow(CloseChildWindowMessage msg)
    {
        if (_childWindows.Remove(msg.Content, out var vm))
        {
            vm.WindowClose?.Invoke();
            vm.Dispose();
        }
    }

    /// <summary>
    /// A window the user closed takes its tab with it.
    /// </summary>
    private void OnChildWindowClosed(ChildWindowClosedMessage msg)
    {
        if (_childWindows.Remove(msg.Content, out var vm))
        {
            msg.Content.Dispose();
            vm.Dispose();
        }
    }
}
