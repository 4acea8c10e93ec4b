/*
 * Saves requests of the Echo client's methods as files below their method node and reopens them. A
 * method tab's edits go both to a saved request file and to the client folder's autosave file.
 * RequestFileLoader reopens each file as a tab through the global hub with the same request and
 * headers. Other tests cover client-stream items kept in the file, an autosave file that lasts
 * until its tab closes, and saving and deleting through a node. A session with no files reports
 * success at once. Each test instance gets its own temporary client folder.
 */
using System.Collections;
using Grpc.Core;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features.Session;
using Talvono.Grpc;
using Talvono.Messages;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Tabs.Grpc;
using Talvono.ViewModels.Types;
using static Talvono.Tests.Calls.EchoTabs;
using static Talvono.Tests.Types.TypesProtos;

namespace Talvono.Tests.Requests;

/// <summary>
/// Requests saved as files below their method and kept by the method tabs, and how a next start opens
/// them again. The tabs open through the global hub, so these tests run alone.
/// </summary>
[Collection(AppStateCollection.Name)]
public class SavedRequestTests
{
    private readonly string _clientFolder = TempAppData.NewFolder("client");

    [Fact]
    public async Task A_saved_request_and_an_autosaved_tab_reopen_through_RequestFileLoader_with_the_same_values()
    {
        var node = await MethodNodeOf("EchoAsync");
        using var tab = (MethodTabViewModel)TabFactory.From(node, LocalOs.Instance)!;
        // The unary view's tree editor root holds the request and headers branches that Set and
        // Node address by path.
        var request = ((TreeRequestEditorViewModel)((UnaryViewModel)tab.ClientMethod.CallType).ReqViewModel.RequestEditor).Root;
        Set(request, "hi", "request", "Text");
        Set(request, 7, "request", "Number");
        // Setting Count grows the headers list to one entry before its key and value are set.
        Node<MetadataNode>(request, "headers").Count = 1;
        Set(request, "x-test", "headers", "[0]", "Key");
        Set(request, "1", "headers", "[0]", "Value");
        // NewRequest saves the tab's current request as a new file node below the method.
        var saved = node.NewRequest()!;
        tab.AutoSave();
        var edited = tab.ClientMethod.GetRequest().parameters;

        // A new root over the same client folder stands in for the app's next start and reads the
        // saved file from disk.
        var nextStart = await MethodNodeOf("EchoAsync");
        var opened = new List<ITabViewModel>();
        using var _ = GlobalHub.subscribe<OpenTabMessage>(m => { lock (opened) opened.Add(m.Tab); });
        // Each loader publishes an OpenTabMessage on the global hub. The handler adds to the list
        // under a lock because the tabs can arrive on another thread.
        foreach (var file in new[] { saved.FullPath, tab.AutoSaveFile })
        {
            new RequestFileLoader(LocalOs.Instance, file, File.ReadAllText(file), [nextStart]).Load();
        }

        await WaitFor(() => { lock (opened) return opened.Count == 2; });
        // The saved file opens as a file request tab and the autosave file as a method tab, in the
        // order they were loaded.
        using var fileTab = Assert.IsType<FileReqTabViewModel>(opened[0]);
        using var methodTab = Assert.IsType<MethodTabViewModel>(opened[1]);

        Assert.Equal("EchoAsync" + Ext.requestFileExt, Assert.IsType<FileReqNode>(Assert.Single(nextStart.Items)).Title);
        Assert.Equal("EchoAsync", Instance.jsonSelectObject<string>("$.Method", File.ReadAllText(saved.FullPath)).ResultValue);
        Assert.Equal(Path.Combine(_clientFolder, ClientStructure.AutoSaveFolderName, "EchoAsync" + Ext.requestFileExt), tab.AutoSaveFile);
        Assert.Equal("""{ "text": "hi", "number": 7 }""", Json(edited[0]));
        foreach (var reopened in new[] { fileTab.ClientMethod, methodTab.ClientMethod })
        {
            var (ok, parameters, _) = reopened.GetRequest();
            Assert.True(ok);
            Assert.Equal(Json(edited[0]), Json(parameters[0]));
            Assert.Equal(("x-test", "1"), ((Metadata)parameters[1]).Select(e => (e.Key, e.Value)).Single());
        }
    }

    [Fact]
    public async Task A_client_stream_request_keeps_its_stream_items_in_its_file()
    {
        var node = await MethodNodeOf("ClientStream");
        var type = node.MethodInfo.ReturnType.GetGenericArguments()[0]; // AsyncClientStreamingCall<TRequest, TResponse>
        var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type))!;
        items.Add(Message(type, """{ "text": "a", "number": 1 }"""));
        items.Add(Message(type, """{ "text": "b", "number": 2 }"""));
        using (var tab = (MethodTabViewModel)TabFactory.From(node, LocalOs.Instance)!)
        {
            // An empty parameter list and the two items put the stream into the tab before
            // NewRequest saves it.
            tab.ClientMethod.ShowRequest([], items);
            node.NewRequest();
        }

        // A fresh root is read so the check covers what was written to disk rather than the node
        // in memory.
        var file = Assert.IsType<FileReqNode>(Assert.Single((await MethodNodeOf("ClientStream")).Items));
        using var reopened = (FileReqTabViewModel)TabFactory.From(file, LocalOs.Instance)!;
        var (ok, _, stream) = reopened.ClientMethod.GetRequest();

        Assert.True(ok);
        Assert.Equal(["""{ "text": "a", "number": 1 }""", """{ "text": "b", "number": 2 }"""],
            ((IEnumerable)stream!).Cast<object>().Select(Json));
    }

    [Fact]
    public async Task A_method_tab_keeps_its_request_in_the_autosave_folder_until_it_closes()
    {
        var node = await MethodNodeOf("EchoAsync");
        var tab = (MethodTabViewModel)TabFactory.From(node, LocalOs.Instance)!;
        tab.AutoSave();
        // A second tab of the same method uses the same autosave file. Disposing it must leave the
        // file in place, because only the first tab, which FindOpen returns by its Id, deletes the
        // file when it closes.
        var second = (MethodTabViewModel)TabFactory.From(node, LocalOs.Instance)!;
        var found = MethodTabViewModel.FindOpen(tab.Id);

        second.Dispose();
        var keptBySecond = File.Exists(tab.AutoSaveFile);
        tab.Dispose();

        Assert.Same(tab, found);
        Assert.True(keptBySecond);
        Assert.False(File.Exists(tab.AutoSaveFile));
    }

    [Fact]
    public void LoadSessionFeature_Run_with_no_files_calls_back_at_once()
    {
        bool? loaded = null;

        // With an empty file list there is nothing to load, so Run calls back with true before it
        // returns.
        new LoadSessionFeature(_clientFolder, [], LocalOs.Instance, ok => loaded = ok).Run();

        Assert.True(loaded);
    }

    [Fact]
    public async Task Saving_and_deleting_a_request_through_its_node_writes_and_removes_the_file()
    {
        var node = await MethodNodeOf("EchoAsync");
        var saved = node.NewRequest()!;
        var before = File.ReadAllText(saved.FullPath);
        using (var tab = (FileReqTabViewModel)TabFactory.From(saved, LocalOs.Instance)!)
        {
            var request = ((TreeRequestEditorViewModel)((UnaryViewModel)tab.ClientMethod.CallType).ReqViewModel.RequestEditor).Root;
            Set(request, "saved", "request", "Text");
            tab.SaveCommand.Execute(null);
            // The save finishes asynchronously, so the test polls until the file's contents
            // change.
            await WaitFor(() => File.ReadAllText(saved.FullPath) != before);
        }

        var written = RequestFileJson.read(File.ReadAllText(saved.FullPath), node.MethodInfo);
        // Deleting removes both the file and the node, so the method ends with no items.
        saved.DeleteCommand.Execute(null);
        await WaitFor(() => !File.Exists(saved.FullPath));

        Assert.Equal("""{ "text": "saved" }""", Json(written.MethodParameters[0]));
        Assert.Empty(node.Items);
    }

    /// <summary>
    /// The node of the Echo client's method named name below a new root, as a start of the app shows it
    /// once the client is compiled.
    /// </summary>
    private async Task<MethodNode> MethodNodeOf(string name)
    {
        var method = await StubProtos.echoMethod(name);
        // No calls are made in these tests, so the client config only has to exist.
        var client = new ClientGroup("Echo", _clientFolder, [], [], [],
            FSharpOption<ClientConfig>.Some(new ClientConfig { Url = "http://127.0.0.1:1" }), []);
        var root = new ClientRootNode(client, method.DeclaringType);
        root.Init();
        // Init of the root builds one node per method of the client type, and the node titled name
        // is returned.
        return root.Items.OfType<MethodNode>().Single(m => m.Title == name);
    }
}
