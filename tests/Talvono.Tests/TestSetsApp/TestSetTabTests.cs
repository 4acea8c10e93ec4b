/*
 * Drives the test set view models of the app against a TestServer, with a Project and the test set
 * menu in temp folders. The class is in AppStateCollection, so xUnit does not run it in parallel
 * with other classes in that collection. In the typical flow, AddClient compiles the Echo client
 * into the project and writeTest puts tests in its folder. Then the menu overlay, or a
 * TestSetRootNode, opens a TestSetTabViewModel whose host is started directly.
 */
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer.TestSet;
using Talvono.ViewModels.MainMenu;
using Talvono.ViewModels.Overlay;
using Talvono.ViewModels.Tabs;
using static Talvono.Tests.Calls.EchoTabs;
using static Talvono.Tests.FuncTests.FuncTestData;
using static Talvono.Tests.TestSets.TestSetData;

namespace Talvono.Tests.TestSetsApp;

/// <summary>
/// Test sets made, opened and run in the app, against the test server, with no valid licence.
/// </summary>
[Collection(AppStateCollection.Name)]
public class TestSetTabTests : IAsyncDisposable
{
    private readonly TestServer _server = TestServer.Start(0);
    private readonly Project _project = new(TempAppData.NewFolder("project"));
    /// <summary>
    /// The menu's callback does nothing; the menu is disposed with the test.
    /// </summary>
    private readonly TestSetMenuItemViewModel _menu = new(() => { });

    public async ValueTask DisposeAsync()
    {
        // The menu is disposed before the server stops.
        _menu.Dispose();
        await _server.DisposeAsync();
    }

    [Fact]
    public void Without_a_valid_licence_the_test_set_host_is_not_enabled()
    {
        var clientPath = TempAppData.NewFolder("client");
        // An empty, inactive set for a bare client that belongs to no project.
        var file = Path.Combine(Directory.CreateDirectory(TestSetStructure.getTestSetPath(clientPath)).FullName,
            "empty" + Ext.testSetExt);
        File.WriteAllText(file, TestSetStructure.testSetJson(
            new TestSetDataParams(new TestSetDetails("empty", "", true), clientPath, [])));
        var root = new TestSetRootNode(client(clientPath), null);
        root.Init();

        // TabFactory turns the single set node into a tab, and Assert.Single fails if the root
        // lists any other node.
        using var tab = Assert.IsType<TestSetTabViewModel>(TabFactory.From(Assert.Single(root.Items), LocalOs.Instance));

        Assert.False(tab.Content.LicenseInfo.License.Details.IsValid);
        // Because the licence is invalid, the host is disabled.
        Assert.False(tab.Content.IsEnabled);
    }

    // The licence gates only the view's run controls: the test drives the view model directly.
    [Fact]
    public async Task A_set_added_from_the_menu_opens_with_its_tests_and_a_run_counts_1_passed_1_failed_and_writes_its_report()
    {
        var echo = await AddClient();
        await writeTest(echo, "says hi", "EchoAsync", """{"text":"hi"}""", rule("$.Response.Text", "hi"));
        await writeTest(echo, "says bye", "EchoAsync", """{"text":"hi"}""", rule("$.Response.Text", "bye"));
        var left = await writeTest(echo, "left out", "EchoAsync", """{"text":"hi"}""");
        // The explorer loads the project before the add command runs.
        _menu.Explorer.Load(_project);
        AddGrpcTestSetOverlayViewModel? overlay = null;
        TestSetTabViewModel? tab = null;
        // Both subscriptions are in place before the command, so they capture the overlay and the
        // tab that the hub posts.
        using var overlays = GlobalHub.subscribe<OpenOverlayMessage>(m => overlay = m.OverlayContent as AddGrpcTestSetOverlayViewModel);
        using var tabs = GlobalHub.subscribe<OpenTabMessage>(m => tab = m.Tab as TestSetTabViewModel);

        ((TestSetSubMenuViewModel)_menu.SubMenus!).AddCommand.Execute(null);
        await WaitFor(() => overlay is not null);
        // CanRun is read before any name is set, and it must be false then.
        var canRunUnnamed = overlay!.CanRun;
        overlay.Name = "smoke";
        overlay.Description = "two echoes";
        // Every test except "left out" is added to the set.
        foreach (var test in overlay.FuncTests.Where(t => t.FuncTest.TestFile != left)) test.IsAdded = true;
        var added = overlay.FuncTests.Where(t => t.IsAdded).Select(t => t.Filename).ToArray();
        overlay.OkayCommand.Execute(null);
        await WaitFor(() => tab is not null);
        using var _ = tab;
        var host = tab!.Content;
        // The run starts only after the host has loaded the set.
        await WaitFor(() => host.IsLoaded);
        // The command is cast to ReactiveCommand so the run can be awaited.
        await ((ReactiveCommand<Unit, Unit>)host.StartCommand).Execute();

        Assert.False(canRunUnnamed);
        Assert.Equal(("smoke", "two echoes"), (host.Name, host.Description));
        Assert.Equal(2, added.Length);
        // The tab lists the added tests in the same order as the overlay.
        Assert.Equal(added, host.Selections.Select(s => s.FileName));
        var summary = host.TestSetSummaryResults;
        // (1, 1, 0): "says hi" passes and "says bye" fails; "left out" is not in the set, so it is
        // not counted as ignored.
        Assert.Equal((1, 1, 0), (summary.PassCount, summary.FailedCount, summary.IgnoredCount));
        Assert.Equal(TestSetStatus.Failed, summary.OverallStatus);
        // Exactly one report is written, in the set's folder.
        Assert.Single(Directory.GetFiles(Path.GetDirectoryName(host.FilePath)!, "*" + Ext.reportExt));
    }

    [Fact]
    public async Task A_set_whose_first_test_file_is_gone_still_runs_the_tests_after_it()
    {
        var echo = await AddClient();
        var hi = await writeTest(echo, "says hi", "EchoAsync", """{"text":"hi"}""", rule("$.Response.Text", "hi"));
        var file = Path.Combine(Directory.CreateDirectory(TestSetStructure.getTestSetPath(echo)).FullName,
            "gap" + Ext.testSetExt);
        // The first entry points to "gone", a test file that was never written.
        File.WriteAllText(file, TestSetStructure.testSetJson(new TestSetDataParams(new TestSetDetails("gap", "", true),
            echo, [new TestSetFileParam(Path.Combine(Path.GetDirectoryName(hi)!, "gone" + Ext.funcTestExt), true),
                new TestSetFileParam(hi, true)])));
        // The client is loaded from the project, as the app sees it.
        var root = new TestSetRootNode(ClientStructure.loadClients(LocalOs.Instance, _project).Single(), null);
        root.Init();

        using var tab = Assert.IsType<TestSetTabViewModel>(TabFactory.From(Assert.Single(root.Items), LocalOs.Instance));
        await WaitFor(() => tab.Content.IsLoaded);
        await ((ReactiveCommand<Unit, Unit>)tab.Content.StartCommand).Execute();

        // One pass shows that the missing first file did not stop the test after it.
        Assert.Equal(1, tab.Content.TestSetSummaryResults.PassCount);
    }

    /// <summary>
    /// Adds the Echo client to the project and compiles it, as the Clients menu does; gives its folder.
    /// </summary>
    private async Task<string> AddClient()
    {
        // The client is built from echo.proto at the server's address; Discover must run before
        // Okay.
        var addClient = new AddGrpcServiceOverlayViewModel(_project)
        {
            IsProtoFilesChecked = true, ProtoFile = Path.Combine(StubProtos.Dir, "echo.proto"),
            ClientName = "Echo", Address = _server.Url,
        };
        await addClient.Discover();
        await addClient.Okay();
        // The project holds only this client, so Single gives its folder.
        return ClientStructure.loadClients(LocalOs.Instance, _project).Single().Path;
    }
}
