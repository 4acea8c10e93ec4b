/*
 * Opens a perf test tab the way the app does. A test file is saved in a temporary client's perf
 * folder, a perf test root node is built for an Echo client aimed at a local test server, and
 * TabFactory makes a tab from the single file node. With no valid licence the test type is
 * disabled. The tests also drive a constant-load unary run from the view model inside a shown
 * headless window. They also start a client-stream test whose JSON cannot be read, expecting it to
 * end without staying busy.
 */
using System.Reactive.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Grpc.Core;
using Microsoft.FSharp.Core;
using ReactiveUI;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Calls;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.Footer;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Tabs.Grpc;
using Talvono.ViewModels.Tabs.Grpc.PerfTest;
using static Talvono.Tests.FuncTests.FuncTestData;
using static Talvono.Tests.PerfTests.PerfTestData;

namespace Talvono.Tests.PerfTestsApp;

/// <summary>
/// A performance test of the test server's EchoAsync, opened from the perf test tree as the app
/// opens it, with no valid licence.
/// </summary>
public class PerfTestTabTests : IAsyncDisposable
{
    private readonly TestServer _server = TestServer.Start(0);

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task Without_a_valid_licence_the_perf_test_is_not_enabled()
    {
        using var tab = await Open(new PerfTestSettings(PerfLoadType.Const, 5, 0, 100, 2, 10, 15));

        Assert.False(tab.ClientMethod.TestType.LicenseInfo.License.Details.IsValid);
        Assert.False(tab.ClientMethod.TestType.IsEnabled);
    }

    // The tab is shown as the app shows it, and the run is driven on the UI thread.
    [AvaloniaFact]
    public async Task A_constant_load_run_driven_from_the_view_model_fills_the_metric_tiles_and_charts()
    {
        using var footer = new FooterViewModel();
        using var tab = await Open(new PerfTestSettings(PerfLoadType.Const, 5, 200, 100, 2, 10, 15));
        var window = new Window { Content = tab, Width = 1400, Height = 900 };
        window.Show();
        tab.ClientMethod.Init();
        var test = (UnaryPerfTestViewModel)tab.ClientMethod.TestType;
        var tiles = test.Results.Metrics.Metrics;

        await ((ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>)test.StartCommand).Execute();
        // Waits until the virtual users tile reaches the 5 users of the settings, so the run has
        // produced metrics before the tiles are checked.
        await EchoTabs.WaitFor(() => tiles.Single(t => t.Title == "VIRT USERS").Value == 5);

        Assert.False(test.IsBusy);
        Assert.True(tiles.Single(t => t.Title == "OK RESP").Value > 0);
        Assert.Equal(0, tiles.Single(t => t.Title == "ERROR RESP").Value);
        // The unary chart's current view holds the rate-versus-time chart, which must have gained
        // series from the run.
        var charts = (PerfTestDefaultViewModel)((UnaryChartViewModel)test.Results.PerfCharts.Chart).Current;
        Assert.NotEmpty(charts.RateVsTimeChart.Series);
        await EchoTabs.WaitFor(() => footer.Message == "Performance test completed");
        var shown = window.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text).ToList();
        // The text block right after the OK RESP title shows the tile's value in the rendered
        // window, and it must differ from "--".
        Assert.NotEqual("--", shown[shown.IndexOf("OK RESP") + 1]);
        window.Close();
    }

    [Fact]
    public async Task A_client_stream_test_whose_messages_do_not_read_ends_its_request_when_started()
    {
        using var tab = await Open(new PerfTestSettings(PerfLoadType.Const, 5, 0, 100, 2, 10, 15), "ClientStream");
        tab.ClientMethod.Init();
        var test = (ClientStreamingPerfTestViewModel)tab.ClientMethod.TestType;
        // The second test input holds the client request. With the tree view switched off, the
        // stream comes from the JSON editor, whose text here is not valid JSON.
        var request = (ClientStreamingReqViewModel)((PerfReqViewModel)test.PerfInput.TestInputs[1]).ClientRequest;
        request.IsShowingClientStreamTree = false;
        ((ListJsonEditorViewModel)request.ClientStreamEditor).Json = "no messages";

        await ((ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>)test.StartCommand).Execute();

        // Starting must fail on the unreadable messages and leave the test neither stoppable nor
        // busy.
        await EchoTabs.WaitFor(() => !test.CanStop);
        Assert.False(test.IsBusy);
    }

    /// <summary>
    /// The tab of a test of an EchoService method with settings, saved in a client's perf folder and
    /// opened from its node.
    /// </summary>
    private async Task<PerfTestTabViewModel> Open(PerfTestSettings settings, string methodName = "EchoAsync")
    {
        var method = await StubProtos.echoMethod(methodName);
        var clientPath = TempAppData.NewFolder("perf-client");
        var file = Path.Combine(PerfTestStructure.getPerfPath(clientPath), "load" + Ext.perfTestExt);
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        // Client streaming methods take headers, deadline and token, with the requests saved as a
        // separate stream. The others take a request message first.
        var streams = methodName == "ClientStream";
        object[] methodParams = streams
            ? [new Metadata(), null, new CancellationTokenSource().Token]
            : [message(requestType(method), """{"text":"hi"}"""), new Metadata(), null, CancellationToken.None];
        File.WriteAllText(file, PerfTestJson.write(create(method, methodParams,
            streams ? requests(method, """{"text":"a"}""") : null, settings)));
        var client = new ClientGroup("Echo", clientPath, [new ClientMethod(methodName)], [], [],
            FSharpOption<ClientConfig>.Some(new ClientConfig { Url = _server.Url }), []);

        // Init of the root scans the client's perf folder, and the file written above must be its
        // only item.
        var root = new PerfTestRootNode(client, method.DeclaringType);
        root.Init();
        var node = Assert.IsType<PerfTestFileNode>(Assert.Single(root.Items));
        return Assert.IsType<PerfTestTabViewModel>(TabFactory.From(node, LocalOs.Instance));
    }
}
