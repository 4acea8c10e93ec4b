/*
 * Sends requests to the TestServer with UnaryResponse.call and shows each call in a
 * TreeResponseEditorViewModel, which is then copied to a JSON response editor. The first test
 * builds a RoundtripAsync request in the tree and finds its fields, its header and the server's
 * headers and trailers in the response. The second asks the echo method to fail and checks that
 * the error replaces the response.
 */
using Grpc.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Grpc;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Types;
using Talvono.ViewModels.Types.TypeEditors;
using static Talvono.Tests.Types.TypesProtos;

namespace Talvono.Tests.Types;

public class ResponseTreeTests : IAsyncDisposable
{
    private readonly TestServer _server = TestServer.Start(0);

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task A_request_built_in_the_tree_reaches_the_server_and_the_response_tree_holds_the_reply()
    {
        var method = await typesMethod("RoundtripAsync");
        var request = new TreeRequestEditorViewModel(method);
        ((StringEditor)Node<StringNode>(request.Root, "request", "Text").Editor).Value = "sent";
        Node<StringNode>(request.Root, "request", "Text").EndEdit();
        // Two elements are created, and only the second is set, to 12.
        Node<ListNode>(request.Root, "request", "Numbers").Count = 2;
        ((IntEditorViewModel)Node<NumberNode>(request.Root, "request", "Numbers", "[1]").Editor).Value = 12;
        Node<NumberNode>(request.Root, "request", "Numbers", "[1]").EndEdit();
        Node<MetadataNode>(request.Root, "headers").Count = 1;
        ((StringEditor)Node<StringNode>(request.Root, "headers", "[0]", "Key").Editor).Value = "x-test";
        Node<StringNode>(request.Root, "headers", "[0]", "Key").EndEdit();
        ((StringEditor)Node<StringNode>(request.Root, "headers", "[0]", "Value").Editor).Value = "1";
        Node<StringNode>(request.Root, "headers", "[0]", "Value").EndEdit();
        // The response type is the first generic argument of the method's return type.
        var responseType = method.ReturnType.GetGenericArguments()[0];
        var tree = new TreeResponseEditorViewModel(responseType);
        var json = new JsonResponseEditorViewModel(responseType);

        var (ok, parameters) = request.GetParameters();
        var call = await UnaryResponse.call(new ClientConfig { Url = _server.Url }, method, parameters);
        // EndRequest clears the request's CtsReq.
        request.EndRequest();
        tree.Show(call);
        var copied = tree.CopyTo(json);
        var (treeOk, fromTree) = tree.GetResponse();
        var (jsonOk, fromJson) = json.GetResponse();

        Assert.True(ok && copied && treeOk && jsonOk);
        Assert.Null(request.CtsReq);
        // The root's subtitle starts with the call's status.
        Assert.StartsWith("OK, ", tree.Root!.SubTitle);
        Assert.Equal("sent", Node<StringNode>(tree.Root, "Response", "Text").FormattedValue);
        Assert.Equal("12", Node<NumberNode>(tree.Root, "Response", "Numbers", "[1]").FormattedValue);
        Assert.Equal("1", Entry(tree.Root, "Headers", "x-test"));
        // The server adds x-server to the headers and x-trailer to the trailers.
        Assert.Equal("talvono-test", Entry(tree.Root, "Headers", "x-server"));
        Assert.Equal("roundtrip", Entry(tree.Root, "Trailers", "x-trailer"));
        // The reply equals the message sent, as read from both the tree and the JSON.
        Assert.Equal(parameters[0], fromTree);
        Assert.Equal(parameters[0], fromJson);
        Assert.Equal(responseType, tree.ResponseType);
        Assert.Contains("\"x-trailer\": \"roundtrip\"", json.Json);
    }

    [Fact]
    public async Task An_error_status_shows_as_the_error_of_the_response()
    {
        var method = await StubProtos.echoMethod("EchoAsync");
        var request = new JsonRequestEditorViewModel(method);
        // Status code 5 is NotFound in gRPC, which the error below shows.
        request.Json = request.Json.Replace("\"failCode\": 0", "\"failCode\": 5");
        var responseType = method.ReturnType.GetGenericArguments()[0];
        var tree = new TreeResponseEditorViewModel(responseType);
        var json = new JsonResponseEditorViewModel(responseType);

        var (ok, parameters) = request.GetParameters();
        tree.Show(await UnaryResponse.call(new ClientConfig { Url = _server.Url }, method, parameters));
        tree.CopyTo(json);

        Assert.True(ok);
        Assert.StartsWith("NotFound", tree.Root!.SubTitle);
        Assert.Equal("NotFound: requested failure", Node<ExceptionNode>(tree.Root, "Error").FormattedValue);
        Assert.Equal("5", Entry(tree.Root, "Trailers", "x-fail"));
        // On error the tree has no Response node, GetResponse fails and ResponseType is null.
        Assert.DoesNotContain(tree.Root.Nodes, n => n.Title == "Response");
        Assert.False(tree.GetResponse().ok);
        Assert.Null(tree.ResponseType);
        Assert.Contains("\"error\": \"requested failure\"", json.Json);
        Assert.False(json.GetResponse().ok);
    }

    /// <summary>
    /// The value shown for key in the metadata node titled metadata.
    /// </summary>
    private static string Entry(TypeBase root, string metadata, string key) =>
        Node<MetadataNode>(root, metadata).Nodes
            .Single(e => Node<StringNode>(e, "Key").FormattedValue == key)
            .Nodes.Single(n => n.Title == "Value").FormattedValue;
}
