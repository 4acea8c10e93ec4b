using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Licensing;
using Talvono.Stubs;
using Talvono.ViewModels;
using Talvono.ViewModels.MainMenu;
using Talvono.ViewModels.Overlay;

namespace Talvono.Tests.Shell;

/// <summary>
/// Joining this collection keeps these tests from running alongside others that touch the same
/// static state.
/// </summary>
[Collection(AppStateCollection.Name)]
public class StartTests
{
    public StartTests()
    {
        // Other tests may have pointed the licence elsewhere: back to the app's (temp) data folder.
        AppLicense.init(LocalOs.Instance);
    }

    [Fact]
    public void Init_loads_the_default_project_and_fills_the_menu()
    {
        // With no saved app state, Init starts from nothing, so exactly one project, the default
        // one, is expected below.
        File.Delete(Path.Combine(LocalOs.Instance.AppDataPath, "appstate.json"));
        using var vm = new MainWindowViewModel();

        vm.Init();
        // The second Init is deliberate: if it added a second project or repeated the menu items,
        // Single and the menu list below would fail.
        vm.Init();

        var project = Assert.Single(vm.ProjectMenuViewModel.RecentProjects);
        Assert.Same(project, vm.ProjectMenuViewModel.SelectedProject);
        Assert.Same(vm.ProjectMenuViewModel, vm.Header);
        Assert.True(project.IsSelected);
        // The default project is created under the app data path, which TempAppData points at the
        // run's temp folder.
        Assert.StartsWith(LocalOs.Instance.AppDataPath, project.Path);
        Assert.True(Directory.Exists(project.Path));
        Assert.Equal(["Clients", "Functional tests", "Perf tests", "Test sets", "Server", "Config", "Info"],
            vm.MainMenu.Items.Select(i => i.Name));
        Assert.Same(vm.MainMenu.Items[0], vm.MainMenu.SelectedMenu);
        // No licence is loaded: the licence check opens the invalid-licence overlay.
        WaitFor(() => vm.Overlay.Overlay as InvalidLicenseOverlayViewModel);
    }

    [Fact]
    public void A_new_project_is_created_on_disk_added_and_selected()
    {
        using var vm = new MainWindowViewModel();
        vm.Init();
        // Without a licence the start opens the invalid-licence overlay; Cancel closes it.
        var licenceOverlay = WaitFor(() => vm.Overlay.Overlay as InvalidLicenseOverlayViewModel);
        licenceOverlay.CancelCommand.Execute(null);
        // Overlay.Overlay holds a single overlay, so the licence overlay is cleared before the
        // new-project overlay is opened.
        WaitFor(() => vm.Overlay.Overlay == null);
        // A fresh folder makes parent/Second a path that cannot exist yet, so Directory.Exists
        // proves the command created it.
        var parent = TempAppData.NewFolder("projects");

        vm.ProjectMenuViewModel.NewProjectCommand.Execute(null);
        var overlay = WaitFor(() => vm.Overlay.Overlay as AddNewProjectOverlayViewModel);
        overlay.ParentFolder = parent;
        overlay.ProjectName = "Second";
        overlay.OkayCommand.Execute(null);

        var expected = Path.Combine(parent, "Second");
        // Polls until the selection is the project at parent/Second, because OkayCommand selects
        // it asynchronously.
        var selected = WaitFor(() => vm.ProjectMenuViewModel.SelectedProject is { Path: var p } s && p == expected ? s : null);
        Assert.True(Directory.Exists(expected));
        Assert.Equal("Second", selected.Name);
        Assert.Contains(selected, vm.ProjectMenuViewModel.RecentProjects);
        // Selecting the new project must clear IsSelected on the default one, leaving exactly one
        // selected.
        Assert.Single(vm.ProjectMenuViewModel.RecentProjects, p => p.IsSelected);
        WaitFor(() => vm.Overlay.Overlay == null);
    }

    [Fact]
    public async Task A_refused_validation_publishes_an_invalid_licence_and_the_overlay_opens()
    {
        var licenceFolder = TempAppData.NewFolder("licence");
        AppLicense.init(new LocalOs(licenceFolder));
        // Port 0 lets the server take a free port; await using stops it when the test ends.
        await using var server = LicenseServer.Start(0);
        File.WriteAllText(Path.Combine(licenceFolder, "settings.json"),
            $$"""{ "LicenseServiceUrl": "http://127.0.0.1:{{new Uri(server.Urls.First()).Port}}/LicenseService" }""");
        var licenceFile = Path.Combine(licenceFolder, "made-up.lic");
        File.WriteAllText(licenceFile, """
            { "Type": "FeaturesOnly", "Name": "Ada Tester", "Email": "ada@example.com", "Company": "Example Ltd",
              "Start": "2025-01-01", "End": "2099-12-31", "HashCode": "3f2a9c", "Signature": "c2lnbmF0dXJl" }
            """);
        // The file must be accepted here, so that the refusal checked below can only come from the
        // server's IsLicenseValid answer.
        Assert.True(AppLicense.tryUpdate(licenceFile).Item1);
        LicenseUpdatedMessage? published = null;
        // The subscription is made before the view model exists, so the update published during
        // Init cannot be missed.
        using var subscription = GlobalHub.subscribe<LicenseUpdatedMessage>(m => published = m);
        using var vm = new MainWindowViewModel();

        vm.Init();

        var overlay = WaitFor(() => vm.Overlay.Overlay as InvalidLicenseOverlayViewModel);
        var message = WaitFor(() => published);
        Assert.False(message.NewLicense.Details.IsValid);
        // The file claims FeaturesOnly, but once the server refuses it the licence counts as
        // neither kind.
        Assert.False(message.NewLicense.IsFeaturesOnly || message.NewLicense.IsFeaturesWithSupport);
        Assert.Equal(LicenseServer.RefusalMessage, message.NewLicense.Details.ErrorMessage);
        Assert.Equal("Ada Tester", overlay.LicenseInfo.License.Details.Owner.Name);
        var info = vm.MainMenu.Items.OfType<InfoMenuItemViewModel>().Single();
        // The Info menu item gets the refused licence asynchronously, after the overlay may
        // already be showing.
        WaitFor(() => info.License.Details.ErrorMessage == LicenseServer.RefusalMessage);
        Assert.Equal("No valid licence", info.License.Status);
    }

    /// <summary>
    /// Polls get every 20 ms, blocking the thread, and returns its first non-null value; after 30
    /// seconds it throws TimeoutException.
    /// </summary>
    private static T WaitFor<T>(Func<T?> get) where T : class
    {
        var until = DateTime.UtcNow.AddSeconds(30);
        while (DateTime.UtcNow < until)
        {
            if (get() is { } value)
            {
                return value;
            }

            Thread.Sleep(20);
        }

        throw new TimeoutException("The expected state did not come");
    }

    /// <summary>
    /// Turns a true condition into a non-null value, so that the generic poll can end.
    /// </summary>
    private static void WaitFor(Func<bool> condition) => WaitFor(() => condition() ? "" : null);
}
