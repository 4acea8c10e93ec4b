/*
 * Checks that a client-side deadline ends a unary call to a slow server with DeadlineExceeded. The
 * call runs against an in-process test server started on port 0. Each test instance starts its own
 * server and disposes it asynchronously afterwards.
 */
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
    public async Task A_local_deadline_ends_a_slow_unary_call_with_DeadlineExceeded()
    {
        var method = await StubProtos.echoMethod("EchoAsync");

        // The arguments follow the generated async method's order: request, headers, deadline,
        // token. The 100 ms deadline is far shorter than the 2000 ms delay the request asks for.
        var r = await UnaryResponse.call(_config, method,
            [Request(method, """{"delay_ms":2000}"""), new Metadata(), DateTime.Now.AddMilliseconds(100), CancellationToken.None]);

        Assert.Equal(StatusCode.DeadlineExceeded, r.Error!.StatusCode);
    }

    /// <summary>
    /// A request of the method's request type, from its protobuf JSON.
    /// </summary>
    private static object Request(System.Reflection.MethodInfo method, string json)
    {
        // Client-stream methods take headers first, so their request type is read from the first
        // generic argument of the returned call type instead.
        var type = method.GetParameters()[0].ParameterType == typeof(Metadata)
            ? method.ReturnType.GetGenericArguments()[0]
            : method.GetParameters()[0].ParameterType;
        return JsonParser.Default.Parse(json, ((IMessage)Activator.CreateInstance(type)!).Descriptor);
    }
}
