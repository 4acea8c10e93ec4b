/*
 * Creates functional tests through the app's view models, against a TestServer and a fresh project
 * for each test instance. NewTest adds the Echo client from its proto, waits for it to compile
 * into the tree, and creates a test through the add overlay, catching the tab from the
 * OpenTabMessage that follows. The tests then edit the request tree and rules, run StartCommand,
 * and read results both from the view model and from the JSON the run saves to the test file.
 * Others cut, paste or rename tests in the explorer. DisposeAsync releases the menu before it
 * stops the server.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using ReactiveUI;
using Talvono.Core;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.FuncTest;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.MainMenu;
using Talvono.ViewModels.Overlay;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Tabs.Grpc;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;
using static Talvono.Tests.Calls.EchoTabs;

namespace Talvono.Tests.FuncTestsApp;

/// <summary>
/// Functional tests made, opened and run in the app, against the test server.
/// </summary>
[Collection(AppStateCollection.Name)]
public class FuncTestTabTests : IAsyncDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own server, project folder
    /// and menu.
    /// </summary>
    private readonly TestServer _server = TestServer.Start(0);
    private readonly Project _project = new(TempAppData.NewFolder("project"));
    private readonly FuncTestMenuItemViewModel _menu = new(() => { });

    public async ValueTask DisposeAsync()
    {
        _menu.Dispose();
        await _server.DisposeAsync();
    }

    [Fact]
    public async Task A_new_unary_test_passes_on_a_matching_rule_and_fails_with_the_message_of_one_that_does_not()
    {
        using var tab = await NewTest("greets", "EchoAsync");
        var test = (UnaryFuncTestViewModel)tab.ClientMethod!;
        Set(((TreeRequestEditorViewModel)((UnaryReqViewModel)test.Request).RequestEditor).Root, "hi", "request", "Text");
        // One new rule is expected; Single fails if the command adds none or more.
        test.Validations.NewRuleCommand.Execute(null);
        var rule = test.Validations.ResponseRules.Single();
        rule.JsonPath = "$.Response.Text";
        rule.MatchConditionArg = "hi";
        rule.MessageOnError = "the echo is not hi";

        await Run(test.StartCommand);
        // The status, pass count and saved status are caught before the rule changes, because the
        // same view model is run again.
        var passed = (test.TestResults.OverallStatus, test.TestResults.PassCount, Saved(tab.TestFile, "$.Status"));
        // With "bye" the echo of "hi" no longer matches, so the second run fails with the rule's
        // own MessageOnError.
        rule.MatchConditionArg = "bye";
        await Run(test.StartCommand);

        Assert.Equal((FuncTestStatus.Passed, 1, "Passed"), passed);
        Assert.Equal(FuncTestStatus.Failed, test.TestResults.OverallStatus);
        var failed = test.TestResults.ValidationResults.Single();
        Assert.Equal((FuncTestValidationStatus.Failed, "the echo is not hi"), (failed.Status, failed.Error));
        Assert.Equal("Failed", Saved(tab.TestFile, "$.Status"));
        Assert.Equal("$.Response.Text", Saved(tab.TestFile, "$.Validations.Rules[0].JsonPath"));
    }

    [Fact]
    public async Task Comparing_with_an_expected_response_that_differs_fails_and_its_row_opens_the_diff_of_the_changed_line()
    {
        using var tab = await NewTest("compares", "EchoAsync");
        var test = (UnaryFuncTestViewModel)tab.ClientMethod!;
        var request = ((TreeRequestEditorViewModel)((UnaryReqViewModel)test.Request).RequestEditor).Root;
        Set(request, "before", "request", "Text");
        await Run(test.StartCommand);
        // The first run's response, with "before", becomes the expected one. With comparing on,
        // the next run of the same request passes; the run with "after" fails.
        test.SetExpectedResponseCommand.Execute(null);
        test.Validations.CanCompareResponses = true;
        await Run(test.StartCommand);
        var same = test.TestResults.OverallStatus;
        Set(request, "after", "request", "Text");
        await Run(test.StartCommand);
        OpenChildWindowMessage? opened = null;
        // Subscribed before ShowCommand runs so that the child-window message is not missed.
        using var _ = GlobalHub.subscribe<OpenChildWindowMessage>(m => opened = m);

        // Exactly one result row is expected to be showable, the comparison, and showing it opens
        // the diff.
        test.TestResults.ValidationResults.Single(r => r.CanShow).ShowCommand.Execute(null);
        await WaitFor(() => opened is not null);

        Assert.Equal(FuncTestStatus.Passed, same);
        Assert.Equal(FuncTestStatus.Failed, test.TestResults.OverallStatus);
        var diff = Assert.IsType<DiffTabViewModel>(opened!.Content);
        var changed = diff.Diff.Sections.Single(s => s.Status != DiffStatus.Same);
        // The diff is of indented JSON lines, and only the text line differs.
        Assert.Equal((DiffStatus.Modified, "  \"text\": \"before\",", "  \"text\": \"after\","),
            (changed.Status, changed.TextA, changed.TextB));
        Assert.Equal(("Expected", "Actual"), (diff.LeftHeader, diff.RightHeader));
    }

    [Fact]
    public async Task A_server_streaming_test_checks_its_stream_rule_and_passes_against_its_promoted_responses()
    {
        using var tab = await NewTest("streams", "ServerStream");
        var test = (ServerStreamingFuncTestViewModel)tab.ClientMethod!;
        var request = ((TreeRequestEditorViewModel)((UnaryReqViewModel)test.Request).RequestEditor).Root;
        Set(request, "s", "request", "Text");
        // Count 2 gives responses at indices 0 and 1, so the rule on [1].Index with "1" passes.
        Set(request, 2, "request", "Count");
        test.Validations.NewRuleCommand.Execute(null);
        var rule = test.Validations.ResponseRules.Single();
        // The rule is aimed at the response stream, which the saved file should record as
        // "ResponseStream".
        rule.Editor.SelectedTarget = rule.Editor.TargetSelections.Single(t => t.Target == MatchConditionTarget.ResponseStream);
        rule.JsonPath = "$.ResponseStream[1].Index";
        rule.MatchConditionArg = "1";

        await Run(test.StartCommand);
        var ruleOnly = test.TestResults.OverallStatus;
        test.SetExpectedResponseCommand.Execute(null);
        test.Validations.CanCompareResponses = true;
        await Run(test.StartCommand);

        Assert.Equal(FuncTestStatus.Passed, ruleOnly);
        Assert.Equal(FuncTestStatus.Passed, test.TestResults.OverallStatus);
        // With one rule, comparing adds a second pass, so PassCount is 2 where the rule-only test
        // gives 1.
        Assert.Equal(2, test.TestResults.PassCount);
        Assert.Equal("ResponseStream", Saved(tab.TestFile, "$.Validations.Rules[0].MatchConditionTarget"));
        // The expected response is saved as a JSON array of the two stream responses.
        Assert.Equal(2, JArray.Parse(Saved(tab.TestFile, "$.ExpectedResponse")).Count);
    }

    [Fact]
    public async Task A_test_cut_and_pasted_on_a_folder_moves_under_that_folder_in_the_tree()
    {
        using var tab = await NewTest("moves", "EchoAsync");
        // Started so that the folder made on disk next shows up in the tree, which the WaitFor
        // below waits for.
        new MonitorChangesFeature(LocalOs.Instance).Run(_project);
        var root = _menu.Explorer.GetRootNodes().Single();
        var node = root.Items.OfType<FuncTestFileNode>().Single();
        var folderPath = Directory.CreateDirectory(Path.Combine(root.TestsPath, "later")).FullName;
        await WaitFor(() => root.Items.OfType<FolderNode>().Any());
        var folder = root.Items.OfType<FolderNode>().Single();

        node.CutCommand.Execute(null);
        folder.PasteCommand.Execute(null);
        // The same node object is expected to move, so its identity is checked in the folder and
        // its FullPath below.
        await WaitFor(() => folder.Items.Contains(node));

        Assert.DoesNotContain(node, root.Items);
        Assert.Equal(Path.Combine(folderPath, "moves" + Ext.funcTestExt), node.FullPath);
    }

    [Fact]
    public async Task A_folder_cut_in_the_func_test_tree_and_pasted_in_the_perf_test_tree_stays_where_it_was()
    {
        using var tab = await NewTest("stays", "EchoAsync");
        var root = _menu.Explorer.GetRootNodes().Single();
        var folderPath = Directory.CreateDirectory(Path.Combine(root.TestsPath, "grp")).FullName;
        var perfPath = Directory.CreateDirectory(Path.Combine(PerfTestStructure.getPerfPath(root.ClientPath), "perf")).FullName;
        // Init reads the client's folder again so the new folder shows up here without a change
        // monitor.
        root.Init();
        var folder = root.Items.OfType<FolderNode>().Single();
        // A separate perf-test explorer on the same project; its folder is the paste target, and
        // it is disposed at the end.
        using var perf = new PerfTestExplorerViewModel();
        perf.Load(_project);

        folder.CutCommand.Execute(null);
        // The paste waits until the folder is marked cut, so that it acts on this cut.
        await WaitFor(() => folder.IsCut);
        perf.GetRootNodes().Single().Items.OfType<FolderNode>().Single().PasteCommand.Execute(null);
        // Nothing to wait for when the paste rightly does nothing; a wrong move would be done by then.
        await Task.Delay(500);

        Assert.True(Directory.Exists(folderPath));
        Assert.Empty(Directory.GetFileSystemEntries(perfPath));
        // The folder is still on disk, still in the func-test tree, and the perf folder stays
        // empty.
        Assert.Contains(folder, root.Items);
    }

    [Fact]
    public async Task A_renamed_test_saves_its_runs_to_its_new_file_under_its_new_title()
    {
        using var tab = await NewTest("named", "EchoAsync");
        var test = (UnaryFuncTestViewModel)tab.ClientMethod!;
        var node = _menu.Explorer.GetRootNodes().Single().Items.OfType<FuncTestFileNode>().Single();
        var renamed = Path.Combine(Path.GetDirectoryName(node.FullPath)!, "renamed" + Ext.funcTestExt);

        // Renaming goes through edit mode: start, set TempTitle to the file name with its
        // extension, then EndEdit to commit.
        node.RenameCommand.Execute(null);
        node.TempTitle = Path.GetFileName(renamed);
        node.EndEdit();
        await Run(test.StartCommand);

        // The tab title drops the extension, and the run saves to the renamed file.
        Assert.Equal(("renamed", renamed), (tab.Title, tab.TestFile));
        Assert.Equal("Passed", Saved(renamed, "$.Status"));
    }

    /// <summary>
    /// Adds the Echo client to the project, then a test of its method through the add overlay, as the
    /// Functional tests menu does; gives the tab the new test opens in.
    /// </summary>
    private async Task<FuncTestTabViewModel> NewTest(string name, string method)
    {
        // The project is loaded first so the explorer sees the client added next.
        _menu.Explorer.Load(_project);
        var addClient = new AddGrpcServiceOverlayViewModel(_project)
        {
            IsProtoFilesChecked = true, ProtoFile = Path.Combine(StubProtos.Dir, "echo.proto"),
            ClientName = "Echo", Address = _server.Url,
        };
        await addClient.Discover();
        await addClient.Okay();
        // The compiled client shows in the tree, as in the app once it is added.
        await WaitFor(() => _menu.Explorer.GetRootNodes().Any(r => r.ClientType is not null));
        var client = ClientStructure.loadClients(LocalOs.Instance, _project).Single();
        FuncTestTabViewModel? tab = null;
        // Subscribed before OkayCommand so the new tab's message is not missed; the using ends the
        // subscription when NewTest returns.
        using var opened = GlobalHub.subscribe<OpenTabMessage>(m => tab = m.Tab as FuncTestTabViewModel);

        var overlay = new AddGrpcFuncTestOverlayViewModel([client], "") { SelectedMethod = method };
        // CanRun is read with no name and with a blank one; both must be false, as the assert at
        // the end checks.
        var canRunWithoutName = overlay.CanRun;
        overlay.Name = " ";
        var canRunWithBlankName = overlay.CanRun;
        overlay.Name = name;
        overlay.OkayCommand.Execute(null);
        await WaitFor(() => tab is not null);
        // The tab is awaited until Loaded, after which ClientMethod is expected to be set.
        await tab!.Loaded;

        Assert.False(canRunWithoutName || canRunWithBlankName);
        Assert.Equal(name, tab.Title);
        Assert.NotNull(tab.ClientMethod);
        return tab;
    }

    /// <summary>
    /// StartCommand is a ReactiveCommand; ICommand.Execute cannot be awaited, so the cast lets its
    /// observable Execute be awaited until the run ends.
    /// </summary>
    private static async Task Run(ICommand start) => await ((ReactiveCommand<Unit, Unit>)start).Execute();

    /// <summary>
    /// Reads the file fresh on each call and selects by JSONPath. The ! assumes the path exists. A
    /// string token gives its raw text and an array its JSON, which JArray.Parse reads.
    /// </summary>
    private static string Saved(string testFile, string path) =>
        JObject.Parse(File.ReadAllText(testFile)).SelectToken(path)!.ToString();
}
