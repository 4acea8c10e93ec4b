using Google.Protobuf;
using Grpc.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;
using Talvono.Stubs.GrpcTest;

namespace Talvono.Tests.Grpc;

public class ExecutionTests : IAsyncDisposable
{
    private readonly TestServer _server = TestServer.Start(0);
    private readonly ClientConfig _config;

    public ExecutionTests() => _config = new ClientConfig { Url = _server.Url };

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task A_unary_call_gives_the_response_the_echoed_header_and_the_trailer()
    {
        var method = await StubProtos.echoMethod("EchoAsync");

        var r = await UnaryResponse.call(_config, method,
            [Request(method, """{"text":"hi","number":7}"""), new Metadata { { "x-test", "1" } }, null, CancellationToken.None]);

        Assert.Null(r.Error);
        Assert.Equal("""{ "text": "hi", "number": 7 }""", Json(r.Response));
        Assert.Equal("1", r.Headers!.GetValue("x-test"));
        Assert.Equal("unary", r.Trailers!.GetValue("x-trailer"));
        Assert.Equal(StatusCode.OK, r.Status!.Value.StatusCode);
        Assert.True(r.Elapsed > TimeSpan.Zero);
    }

    [Fact]
    public async Task A_failed_unary_call_gives_an_error_response()
    {
        var method = await StubProtos.echoMethod("EchoAsync");

        var r = await UnaryResponse.call(_config, method,
            [Request(method, """{"fail_code":5}"""), new Metadata(), null, CancellationToken.None]);

        Assert.Null(r.Response);
        Assert.Equal(StatusCode.NotFound, r.Error!.StatusCode);
        Assert.Equal("requested failure", r.Status!.Value.Detail);
        Assert.Equal("5", r.Trailers!.GetValue("x-fail"));
    }

    [Fact]
    public async Task A_local_deadline_ends_a_slow_unary_call_with_DeadlineExceeded()
    {
        var method = await StubProtos.echoMethod("EchoAsync");

        var r = await UnaryResponse.call(_config, method,
            [Request(method, """{"delay_ms":2000}"""), new Metadata(), DateTime.Now.AddMilliseconds(100), CancellationToken.None]);

        Assert.Equal(StatusCode.DeadlineExceeded, r.Error!.StatusCode);
    }

    [Fact]
    public async Task A_server_stream_gives_its_items_in_order_then_its_status_and_trailer()
    {
        var method = await StubProtos.echoMethod("ServerStream");
        var r = ServerStreamingResponse.call(_config, method,
            [Request(method, """{"text":"s","count":3}"""), new Metadata(), null, CancellationToken.None]);

        var items = new List<string>();
        while (await r.CallInfo.MoveNext(r.CallResult, CancellationToken.None))
            items.Add(Json(r.CallInfo.GetCurrent(r.CallResult)));
        r = await ServerStreamingResponse.getResponseHeader(r);

        Assert.Equal(["""{ "text": "s" }""", """{ "text": "s", "number": 1, "index": 1 }""",
            """{ "text": "s", "number": 2, "index": 2 }"""], items);
        Assert.Equal(StatusCode.OK, r.Status!.Value.StatusCode);
        Assert.Equal("server-streaming", r.Trailers!.GetValue("x-trailer"));
    }

    [Fact]
    public async Task An_endless_server_stream_stops_when_the_token_is_cancelled()
    {
        var method = await StubProtos.echoMethod("ServerStream");
        using var cts = new CancellationTokenSource();
        var r = ServerStreamingResponse.call(_config, method,
            [Request(method, """{"interval_ms":20}"""), new Metadata(), null, cts.Token]);

        var read = 0;
        var stopped = await Assert.ThrowsAsync<RpcException>(async () =>
        {
            while (await r.CallInfo.MoveNext(r.CallResult, cts.Token))
                if (++read == 3) cts.Cancel();
        });
        r = await ServerStreamingResponse.getResponseHeader(r);

        Assert.Equal(3, read);
        Assert.Equal(StatusCode.Cancelled, stopped.StatusCode);
        Assert.Equal(StatusCode.Cancelled, r.Status!.Value.StatusCode);
    }

    [Fact]
    public async Task A_client_stream_gives_the_aggregated_response()
    {
        var method = await StubProtos.echoMethod("ClientStream");
        var r = ClientStreamingResponse.call(_config, method, [new Metadata(), null, CancellationToken.None]);

        foreach (var json in new[] { """{"text":"a","number":1}""", """{"text":"b","number":2}""" })
            await ClientStreamingResponse.write(r, Request(method, json));
        r = await ClientStreamingResponse.completeWrite(r);
        r = await ClientStreamingResponse.getResponseHeader(r);

        Assert.Equal("""{ "count": 2, "sum": "3", "text": "a,b" }""", Json(r.Response));
        Assert.Equal("client-streaming", r.Trailers!.GetValue("x-trailer"));
        Assert.Equal("talvono-test", r.Headers!.GetValue("x-server"));
    }

    [Fact]
    public async Task A_duplex_call_gets_one_reply_per_write()
    {
        var method = await StubProtos.echoMethod("Duplex");
        var r = DuplexStreamingResponse.call(_config, method, [new Metadata(), null, CancellationToken.None]);

        var replies = new List<string>();
        foreach (var text in new[] { "a", "b" })
        {
            await DuplexStreamingResponse.write(r, Request(method, $$"""{"text":"{{text}}"}"""));
            Assert.True(await r.CallInfo.MoveNext(r.CallResult, CancellationToken.None));
            replies.Add(Json(r.CallInfo.GetCurrent(r.CallResult)));
        }
        r = await DuplexStreamingResponse.completeWrite(r);
        var more = await r.CallInfo.MoveNext(r.CallResult, CancellationToken.None);
        r = await DuplexStreamingResponse.getResponseHeader(r);

        Assert.Equal(["""{ "text": "a" }""", """{ "text": "b", "index": 1 }"""], replies);
        Assert.False(more);
        Assert.Equal("duplex", r.Trailers!.GetValue("x-trailer"));
    }

    /// <summary>
    /// A request of the method's request type, from its protobuf JSON.
    /// </summary>
    private static object Request(System.Reflection.MethodInfo method, string json)
    {
        var type = method.GetParameters()[0].ParameterType == typeof(Metadata)
            ? method.ReturnType.GetGenericArguments()[0]
            : method.GetParameters()[0].ParameterType;
        return JsonParser.Default.Parse(json, ((IMessage)Activator.CreateInstance(type)!).Descriptor);
    }

    private static string Json(object? message) => JsonFormatter.Default.Format((IMessage)message!);
}
