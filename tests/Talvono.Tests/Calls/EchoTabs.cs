using Google.Protobuf;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Types;
using Talvono.ViewModels.Types.TypeEditors;
using static Talvono.Tests.Types.TypesProtos;

namespace Talvono.Tests.Calls;

/// <summary>
/// Tabs of the test server's EchoService as the app opens them from the client explorer, and ways to
/// edit and read their trees.
/// </summary>
internal static class EchoTabs
{
    private static readonly string ClientFolder = TempAppData.NewFolder("client");

    /// <summary>
    /// The tab of the Echo client's method named name, for a client whose server is at url, opened
    /// from its method node.
    /// </summary>
    public static async Task<MethodTabViewModel> Open(string name, string url)
    {
        var method = await StubProtos.echoMethod(name);
        var client = new ClientGroup("Echo", ClientFolder, [], [], [],
            FSharpOption<ClientConfig>.Some(new ClientConfig { Url = url }), []);
        var root = new ClientRootNode(client, method.DeclaringType);
        root.Init();
        var node = root.Items.OfType<MethodNode>().Single(m => m.Title == name);
        return (MethodTabViewModel)TabFactory.From(node, LocalOs.Instance)!;
    }

    /// <summary>
    /// Sets the string or int32 node at path as its edit view does.
    /// </summary>
    public static void Set(TypeBase root, object value, params string[] path)
    {
        var node = Node<TypeBase>(root, path);
        node.BeginEdit();
        switch (node)
        {
            case StringNode s:
                ((StringEditor)s.Editor).Value = (string)value;
                break;
            case NumberNode n:
                ((IntEditorViewModel)n.Editor).Value = (int)value;
                break;
        }

        node.EndEdit();
    }

    /// <summary>
    /// A request message of the method's request type, from its protobuf JSON.
    /// </summary>
    public static object Message(Type type, string json) =>
        JsonParser.Default.Parse(json, ((IMessage)Activator.CreateInstance(type)!).Descriptor);

    public static string Json(object message) => JsonFormatter.Default.Format((IMessage)message);

    /// <summary>
    /// The value shown for key in the metadata node titled metadata.
    /// </summary>
    public static string Entry(TypeBase root, string metadata, string key) =>
        Node<MetadataNode>(root, metadata).Nodes
            .Single(e => Node<StringNode>(e, "Key").FormattedValue == key)
            .Nodes.Single(n => n.Title == "Value").FormattedValue;

    public static async Task WaitFor(Func<bool> condition)
    {
        for (var until = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < until; await Task.Delay(20))
        {
            if (condition()) return;
        }

        throw new TimeoutException("The expected state did not come");
    }
}
