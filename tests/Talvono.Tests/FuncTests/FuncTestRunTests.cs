/*
 * Runs functional tests of each gRPC call kind against a TestServer through the CallFuncTest
 * features and checks the status of the test and of each rule. FuncTestData.create builds each
 * test. The streaming tests are first exported to JSON and read back with Reread, so they run with
 * the parameters and request stream a test file gives. Each test instance gets its own server and
 * a ClientConfig aimed at it.
 */
using System.Collections;
using Grpc.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc;
using Talvono.Grpc.FuncTest;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Grpc;
using static Talvono.Tests.FuncTests.FuncTestData;

namespace Talvono.Tests.FuncTests;

public class FuncTestRunTests : IAsyncDisposable
{
    private readonly TestServer _server = TestServer.Start(0);
    private readonly ClientConfig _config;

    /// <summary>
    /// Set in the constructor because a field initializer cannot refer to the instance field
    /// _server.
    /// </summary>
    public FuncTestRunTests() => _config = new ClientConfig { Url = _server.Url };

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task A_unary_test_passes_on_a_matching_rule_fails_with_the_message_of_one_that_does_not_and_ignores_an_inactive_one()
    {
        var method = await StubProtos.echoMethod("EchoAsync");
        // A fresh array on each call, one for create and one for Run: request, headers, a null
        // deadline and the token, in that order.
        object[] Params() => [message(requestType(method), """{"text":"hi"}"""), new Metadata(), null, CancellationToken.None];

        var (passed, ctx) = await new CallFuncTestUnaryFeature(
            create(method, Params(), null, null, false, rule("$.Response.Text", "hi"), rule("$.Response.Text", "no", false)),
            Params(), _config, LocalOs.Instance).Run();
        var (failed, _) = await new CallFuncTestUnaryFeature(
            create(method, Params(), null, null, false, rule("$.Response.Text", "bye")), Params(), _config, LocalOs.Instance).Run();

        Assert.Equal(FuncTestStatus.Passed, passed.Status);
        Assert.Equal([FuncTestValidationStatus.Passed, FuncTestValidationStatus.Ignored], passed.ValidationResult.Select(r => r.Status));
        Assert.True(ctx.Elapsed.Value > TimeSpan.Zero);
        Assert.True(passed.Response.OkayOrFailed().ok);
        Assert.Equal(FuncTestStatus.Failed, failed.Status);
        // The message is the one rule() builds from the path and value.
        Assert.Equal("$.Response.Text is not bye", failed.ValidationResult.Single().Error.Value.Message);
    }

    [Fact]
    public async Task Each_streaming_kind_read_from_its_test_file_runs_and_its_rules_are_checked()
    {
        var server = await StubProtos.echoMethod("ServerStream");
        // Count 3 gives three responses, at indices 0 to 2. The [*] rule on Text passes, but [3]
        // is past the last one, so that rule fails and so does the test.
        var (serverTest, serverArgs) = Reread(create(server,
            [message(requestType(server), """{"text":"s","count":3}"""), new Metadata(), null, CancellationToken.None], null,
            null, false, rule("$.ResponseStream[*].Text", "s", target: MatchConditionTarget.ResponseStream),
            rule("$.ResponseStream[3].Index", "3", target: MatchConditionTarget.ResponseStream)));
        var (serverResult, _) = await new CallFuncTestServerStreamingFeature(serverTest, serverArgs.MethodParameters, _config,
            LocalOs.Instance).Run();

        var client = await StubProtos.echoMethod("ClientStream");
        // The client-streaming parameters hold no request; the two requests go in as the request
        // stream. The asserts expect the reply to join the texts as "a,b" and sum 1 + 2 to 3.
        var (clientTest, clientArgs) = Reread(create(client, [new Metadata(), null, CancellationToken.None],
            Requests(client, """{"text":"a","number":1}""", """{"text":"b","number":2}"""), null, false,
            rule("$.Response.Text", "a,b"), rule("$.Response.Sum", "3")));
        var (clientResult, _) = await new CallFuncTestClientStreamingFeature(clientTest, clientArgs.MethodParameters,
            clientArgs.RequestStream.Value, _config, LocalOs.Instance).Run();

        var duplex = await StubProtos.echoMethod("Duplex");
        // Two requests give two responses, and [1] is the second, which carries "y".
        var (duplexTest, duplexArgs) = Reread(create(duplex, [new Metadata(), null, CancellationToken.None],
            Requests(duplex, """{"text":"x"}""", """{"text":"y"}"""), null, false,
            rule("$.ResponseStream[1].Text", "y", target: MatchConditionTarget.ResponseStream)));
        var (duplexResult, _) = await new CallFuncTestDuplexStreamingFeature(duplexTest, duplexArgs.MethodParameters,
            duplexArgs.RequestStream.Value, _config, LocalOs.Instance).Run();

        Assert.Equal(3, serverResult.ResponseStream.Count);
        Assert.Equal(FuncTestStatus.Failed, serverResult.Status);
        Assert.Equal([FuncTestValidationStatus.Passed, FuncTestValidationStatus.Failed],
            serverResult.ValidationResult.Select(r => r.Status));
        Assert.Equal(FuncTestStatus.Passed, clientResult.Status);
        Assert.Equal(2, clientResult.ValidationResult.Count(r => r.Status == FuncTestValidationStatus.Passed));
        Assert.Equal(2, duplexResult.ResponseStream.Count);
        Assert.Equal(FuncTestStatus.Passed, duplexResult.Status);
    }

    /// <summary>
    /// The test as its file reads back, as a test set reads it.
    /// </summary>
    private static (FuncTestDataParams, FuncTestJsonReader.TestInputArgs) Reread(FuncTestDataParams test) =>
        new FuncTestJsonReader(new ExportFuncTestFeature(LocalOs.Instance, "", test, "").ExportToJson(), test.Method).Read();

    /// <summary>
    /// Builds a List&lt;T&gt; of the request type, made by reflection because T is known only at
    /// run time. For the client-streaming and duplex call types, T is the first generic argument of
    /// the return type.
    /// </summary>
    private static IList Requests(System.Reflection.MethodInfo method, params string[] json)
    {
        var type = method.ReturnType.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type))!;
        foreach (var item in json) list.Add(message(type, item));
        return list;
    }
}
