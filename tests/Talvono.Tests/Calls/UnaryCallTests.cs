/*
 * Runs unary calls from a method tab against a TestServer, fills the request through its tree
 * editor and reads the reply from the response tree. xUnit makes a new class instance for each
 * test, so each test gets its own server, and DisposeAsync stops it.
 */
using Talvono.Stubs.GrpcTest;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Tabs.Grpc;
using Talvono.ViewModels.Types;
using static Talvono.Tests.Calls.EchoTabs;
using static Talvono.Tests.Types.TypesProtos;

namespace Talvono.Tests.Calls;

public class UnaryCallTests : IAsyncDisposable
{
    /// <summary>
    /// 0 is passed as the port, and every test reads the address back from _server.Url rather than
    /// assuming one.
    /// </summary>
    private readonly TestServer _server = TestServer.Start(0);

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task A_call_from_the_request_tree_of_the_method_tab_shows_the_reply_headers_and_trailers()
    {
        using var tab = await Open("EchoAsync", _server.Url);
        var call = (UnaryViewModel)tab.ClientMethod.CallType;
        var request = ((TreeRequestEditorViewModel)call.ReqViewModel.RequestEditor).Root;
        Set(request, "hi", "request", "Text");
        Set(request, 7, "request", "Number");
        // Setting Count to 1 creates the single header entry "[0]" whose Key and Value the next
        // two Sets fill.
        Node<MetadataNode>(request, "headers").Count = 1;
        Set(request, "x-test", "headers", "[0]", "Key");
        Set(request, "1", "headers", "[0]", "Value");

        // Start is not awaited yet, so IsBusy can be read while the call is in flight; the asserts
        // want true then, and false after the await.
        var started = call.Start();
        var busy = tab.IsBusy;
        await started;
        var response = ((TreeResponseEditorViewModel)call.RespViewModel.ResponseEditor).Root!;

        Assert.True(busy);
        Assert.False(tab.IsBusy);
        Assert.StartsWith("OK, ", response.SubTitle);
        Assert.Equal("hi", Node<StringNode>(response, "Response", "Text").FormattedValue);
        Assert.Equal("7", Node<NumberNode>(response, "Response", "Number").FormattedValue);
        Assert.Equal("1", Entry(response, "Headers", "x-test"));
        Assert.Equal("unary", Entry(response, "Trailers", "x-trailer"));
        // Once the call ends, the request editor's CtsReq is expected to be back to null.
        Assert.Null(call.ReqViewModel.RequestEditor.CtsReq);
    }

    [Fact]
    public async Task An_error_status_shows_as_the_error_of_the_response()
    {
        using var tab = await Open("EchoAsync", _server.Url);
        var call = (UnaryViewModel)tab.ClientMethod.CallType;
        // FailCode 5 asks the stub server to fail the call; gRPC status 5 is NotFound, which the
        // SubTitle and the Error node show, and the x-fail trailer carries the same 5 back.
        Set(((TreeRequestEditorViewModel)call.ReqViewModel.RequestEditor).Root, 5, "request", "FailCode");

        await call.Start();
        var response = ((TreeResponseEditorViewModel)call.RespViewModel.ResponseEditor).Root!;

        Assert.StartsWith("NotFound", response.SubTitle);
        Assert.Equal("NotFound: requested failure", Node<ExceptionNode>(response, "Error").FormattedValue);
        Assert.Equal("5", Entry(response, "Trailers", "x-fail"));
        Assert.False(call.RespViewModel.GetResponse().ok);
    }
}
