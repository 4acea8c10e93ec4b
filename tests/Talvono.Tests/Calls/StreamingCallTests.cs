/*
 * Runs each streaming call kind of the test server's EchoService end to end through its method
 * tab. A test opens the tab with EchoTabs.Open, edits the request tree or adds messages to the
 * client stream, starts the call, and then reads the replies, the subtitles and the trailers from
 * the response view models. Each test gets its own in-process server, disposed after it. The
 * client-stream and duplex tests run on the Avalonia UI thread because a write needs it.
 */
using Avalonia.Headless.XUnit;
using Talvono.Stubs.GrpcTest;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Tabs.Grpc;
using Talvono.ViewModels.Types;
using static Talvono.Tests.Calls.EchoTabs;

namespace Talvono.Tests.Calls;

public class StreamingCallTests : IAsyncDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test has its own server on a free port,
    /// and DisposeAsync stops it.
    /// </summary>
    private readonly TestServer _server = TestServer.Start(0);

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task A_server_stream_shows_its_replies_in_order_then_the_trailers()
    {
        using var tab = await Open("ServerStream", _server.Url);
        var call = (ServerStreamingViewModel)tab.ClientMethod.CallType;
        var request = ((TreeRequestEditorViewModel)call.ReqViewModel.RequestEditor).Root;
        Set(request, "s", "request", "Text");
        // Count 3 bounds the server's loop to three replies; left at 0, the stub streams without
        // end.
        Set(request, 3, "request", "Count");

        await call.Start();
        var (valid, replies) = call.RespViewModel.ServerStreamEditor.GetList();
        var response = ((TreeResponseEditorViewModel)call.RespViewModel.ResponseEditor).Root!;

        Assert.True(valid);
        // The first reply has number 0 and index 0, which protobuf JSON leaves out as default
        // values, so only its text is shown.
        Assert.Equal(["""{ "text": "s" }""", """{ "text": "s", "number": 1, "index": 1 }""",
            """{ "text": "s", "number": 2, "index": 2 }"""], ((IEnumerable<object>)replies).Select(Json));
        Assert.Equal("3 responses", call.RespViewModel.SubTitle);
        Assert.StartsWith("OK, ", response.SubTitle);
        // The server sets x-trailer for each call kind, so this value shows that the trailers of
        // this call were read.
        Assert.Equal("server-streaming", Entry(response, "Trailers", "x-trailer"));
    }

    [Fact]
    public async Task Stop_ends_an_endless_server_stream_with_no_error()
    {
        using var tab = await Open("ServerStream", _server.Url);
        var call = (ServerStreamingViewModel)tab.ClientMethod.CallType;
        // Count stays 0, so the server streams without end, one reply every 20 ms, until Stop
        // cancels it.
        Set(((TreeRequestEditorViewModel)call.ReqViewModel.RequestEditor).Root, 20, "request", "IntervalMs");

        var run = call.Start();
        // The subtitle's first word is the reply count: "3 responses" parses to 3. Waiting for at
        // least three proves the stream was flowing before Stop.
        await WaitFor(() => int.TryParse(call.RespViewModel.SubTitle?.Split(' ')[0], out var count) && count >= 3);
        call.StopCommand.Execute(null);
        // Awaiting the run lets the call settle before its status and busy flags are checked.
        await run;
        var response = ((TreeResponseEditorViewModel)call.RespViewModel.ResponseEditor).Root!;

        // A stop must show as a cancelled status, without an exception node in the response tree.
        Assert.StartsWith("Cancelled", response.SubTitle);
        Assert.DoesNotContain(response.Nodes, n => n is ExceptionNode);
        Assert.False(call.IsBusy);
        Assert.False(call.RespViewModel.IsBusy);
    }

    // A write reads the selection of the stream tree, which lives on the UI thread.
    [AvaloniaFact]
    public async Task A_client_stream_written_message_by_message_gives_the_aggregated_response()
    {
        using var tab = await Open("ClientStream", _server.Url);
        var call = (ClientStreamingViewModel)tab.ClientMethod.CallType;
        var stream = call.ReqViewModel.ClientStreamEditor;

        var run = call.Start();
        // Read right after Start, while the request stream is open; it is expected to be false
        // after EndWrite.
        var couldWrite = call.ReqViewModel.CanWrite;
        foreach (var json in new[] { """{"text":"a","number":1}""", """{"text":"b","number":2}""", """{"text":"c","number":3}""" })
        {
            stream.Add(Message(stream.ItemType, json));
            // Each message is added to the stream editor before Write sends it, so the server
            // receives a, b and c in that order.
            await call.ReqViewModel.Write();
        }

        // EndWrite closes the request stream, which lets the server finish reading and send its
        // one aggregated reply.
        await call.ReqViewModel.EndWrite();
        await run;
        var response = ((TreeResponseEditorViewModel)call.RespViewModel.ResponseEditor).Root!;

        Assert.True(couldWrite);
        Assert.False(call.ReqViewModel.CanWrite);
        // Sum is 1 + 2 + 3 = 6, and protobuf JSON writes it as the string "6", which suggests a
        // 64-bit field; texts are joined in arrival order.
        Assert.Equal("""{ "count": 3, "sum": "6", "text": "a,b,c" }""", Json(call.RespViewModel.GetResponse().response));
        Assert.Equal("client-streaming", Entry(response, "Trailers", "x-trailer"));
        Assert.Equal("OK", call.RespViewModel.StatusText);
    }

    // A write reads the selection of the stream tree, which lives on the UI thread.
    [AvaloniaFact]
    public async Task A_duplex_call_shows_each_reply_as_it_arrives()
    {
        using var tab = await Open("Duplex", _server.Url);
        var call = (DuplexStreamingViewModel)tab.ClientMethod.CallType;
        var stream = call.ClientStreamEditor.ClientStreamEditor;

        var run = call.Start();
        foreach (var (text, replies) in new[] { ("a", "1 response"), ("b", "2 responses") })
        {
            stream.Add(Message(stream.ItemType, $$"""{"text":"{{text}}"}"""));
            await call.ClientStreamEditor.Write();
            // Waiting for the count to reach 1 and then 2 replies proves that each reply arrives
            // before the next write, not only at the end.
            await WaitFor(() => call.ServerStreamEditor.SubTitle == replies);
        }

        await call.ClientStreamEditor.EndWrite();
        await run;
        var (_, list) = call.ServerStreamEditor.ServerStreamEditor.GetList();
        var response = ((TreeResponseEditorViewModel)call.ServerStreamEditor.ResponseEditor).Root!;

        // The server counts index from 0, so the first reply omits it as a default value and the
        // second shows 1; number is never set, so it appears in neither reply.
        Assert.Equal(["""{ "text": "a" }""", """{ "text": "b", "index": 1 }"""], ((IEnumerable<object>)list).Select(Json));
        Assert.StartsWith("OK, ", response.SubTitle);
        Assert.Equal("duplex", Entry(response, "Trailers", "x-trailer"));
    }
}
