/*
 * Adds, compiles, exports, imports, deletes and configures gRPC clients through the client menu's
 * explorer. It checks both the tree and what ClientStructure.loadClients reads back from the
 * project folder. Each test instance gets a fresh Project in a new temp folder, which the
 * constructor loads into the explorer, and Dispose releases the menu. Clients come in either
 * through the add-service overlay (Discover, then Okay) or straight through ClientStructure in
 * AddClient. Tree changes are awaited with the polling WaitFor before they are checked.
 */
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.MainMenu;
using Talvono.ViewModels.Overlay;

namespace Talvono.Tests.Clients;

/// <summary>
/// Shares AppStateCollection with the other classes that use GlobalHub and the app state, so xUnit
/// does not run them in parallel.
/// </summary>
[Collection(AppStateCollection.Name)]
public class ClientExplorerTests : IDisposable
{
    private readonly Project _project = new(TempAppData.NewFolder("project"));
    private readonly ClientMenuItemViewModel _menu = new(() => { });

    public ClientExplorerTests() => Explorer.Load(_project);

    /// <summary>
    /// Read through the menu on every use, so every test and helper works on the explorer the menu
    /// owns.
    /// </summary>
    private ClientExplorerViewModel Explorer => _menu.Explorer;

    public void Dispose() => _menu.Dispose();

    [Fact]
    public async Task A_client_added_from_its_proto_has_the_server_methods_after_compile()
    {
        await using var server = TestServer.Start(0);
        var overlay = new AddGrpcServiceOverlayViewModel(_project)
        {
            IsProtoFilesChecked = true, ProtoFile = Path.Combine(StubProtos.Dir, "echo.proto"),
            ClientName = "Echo", Description = "echoes", Address = server.Url,
        };

        // Discover must run before Okay: from the proto alone it fills SelectedDiscoveredService,
        // which Okay then adds.
        await overlay.Discover();
        await overlay.Okay();

        Assert.Equal("talvono.test.EchoService", overlay.SelectedDiscoveredService);
        Assert.Equal("", overlay.ErrorMessage);
        Assert.Equal(server.Url, ClientStructure.loadClients(LocalOs.Instance, _project).Single().Config.Value.Url);
        // After the compile, the four methods of the echo service are expected in this order.
        Assert.Equal(["EchoAsync", "ServerStream", "ClientStream", "Duplex"], await MethodsAfterCompile("Echo"));
    }

    [Fact]
    public async Task A_client_added_from_a_reflection_url_has_the_server_methods_after_compile()
    {
        await using var server = TestServer.Start(0);
        var overlay = new AddGrpcServiceOverlayViewModel(_project) { ReflectionUrl = server.Url, ClientName = "Types" };

        await overlay.Discover();
        // Reflection finds both services on the server, so one must be chosen before Okay; Order()
        // keeps the check free of discovery order.
        overlay.SelectedDiscoveredService = "talvono.test.TypesService";
        await overlay.Okay();

        Assert.Equal(["talvono.test.EchoService", "talvono.test.TypesService"], overlay.DiscoveredServices.Order());
        Assert.Equal(["RoundtripAsync"], await MethodsAfterCompile("Types"));
    }

    [Fact]
    public async Task An_empty_name_or_a_bad_url_shows_an_error_and_adds_nothing()
    {
        // No ClientName is set, so Okay should stop at the "Enter a client name" error.
        var noName = new AddGrpcServiceOverlayViewModel(_project) { ReflectionUrl = "http://127.0.0.1:1" };
        var badUrl = new AddGrpcServiceOverlayViewModel(_project) { ReflectionUrl = "http://127.0.0.1:1", ClientName = "Bad" };

        await noName.Okay();
        await badUrl.Okay();

        Assert.Equal("Enter a client name", noName.ErrorMessage);
        Assert.NotEqual("", badUrl.ErrorMessage);
        // An empty project folder and an empty tree show that neither failed Okay wrote anything.
        Assert.Empty(Directory.GetFileSystemEntries(_project.Path));
        Assert.Empty(Explorer.Items);
    }

    [Fact]
    public async Task An_exported_client_deleted_then_imported_is_the_same_client()
    {
        var before = await AddClient("Echo", "http://127.0.0.1:5000");
        var root = Explorer.GetRootNodes().Single();
        var zip = Path.Combine(TempAppData.NewFolder("export"), "echo.zip");

        root.Export(zip);
        root.DeleteCommand.Execute(null);
        // This WaitFor needs a reference-type result, so the condition becomes "" when met and
        // null when not.
        await WaitFor(() => Explorer.Items.Count == 0 ? "" : null);
        ((ClientSubMenuViewModel)_menu.SubMenus!).Import(zip);

        var after = ClientStructure.loadClients(LocalOs.Instance, _project).Single();
        // Name, path and URL are compared as one tuple, so a failure shows all three side by side.
        Assert.Equal((before.Name, before.Path, before.Config.Value.Url), (after.Name, after.Path, after.Config.Value.Url));
        Assert.Equal(before.Methods, after.Methods);
        Assert.Equal("Echo", Assert.Single(Explorer.GetRootNodes()).Title);
    }

    [Fact]
    public async Task The_config_editor_saves_the_url_and_tells_the_app()
    {
        await AddClient("Echo", "");
        var root = Explorer.GetRootNodes().Single();
        ClientConfigOverlayViewModel? editor = null;
        // The overlay the config command opens is caught here; the using ends the subscription
        // when the test returns.
        using var opened = GlobalHub.subscribe<OpenOverlayMessage>(m => editor = m.OverlayContent as ClientConfigOverlayViewModel);

        // The editor arrives through the subscription above, and its Url is set once WaitFor gets
        // it.
        root.OpenClientConfigCommand.Execute(null);
        (await WaitFor(() => editor)).Url = "http://127.0.0.1:6123";
        await editor!.Save();

        Assert.Equal("http://127.0.0.1:6123", ClientStructure.loadClients(LocalOs.Instance, _project).Single().Config.Value.Url);
        // The saved URL reaches root.Client only after the app is told of it, so this is polled
        // instead of read once.
        await WaitFor(() => root.Client.Config.Value.Url == "http://127.0.0.1:6123" ? "" : null);
    }

    /// <summary>
    /// Waits for the named client to show, loads the project again for a fresh root that is not yet
    /// loaded, compiles it and gives its method titles.
    /// </summary>
    private async Task<string[]> MethodsAfterCompile(string clientName)
    {
        await WaitFor(() => Explorer.GetRootNodes().SingleOrDefault(r => r.Title == clientName));
        // Loading again replaces the roots, so the IsLoaded false check below proves that Compile
        // is what loads the methods.
        Explorer.Load(_project);
        var root = Explorer.GetRootNodes().Single(r => r.Title == clientName);
        Assert.False(root.IsLoaded);

        await root.Compile();

        Assert.True(root.IsLoaded);
        return root.Items.OfType<MethodNode>().Select(m => m.Title).ToArray();
    }

    /// <summary>
    /// Writes the client and its config straight through ClientStructure and then shows it in the
    /// explorer. The Single at the end assumes this is the only client in the project.
    /// </summary>
    private async Task<ClientGroup> AddClient(string name, string url)
    {
        await ClientStructure.addClient(LocalOs.Instance, _project, name, "talvono.test.EchoService", "echo.proto", "",
            [], "", ["EchoAsync"]);
        // An empty URL is accepted here; the config test starts from one and sets it through the
        // editor.
        await ClientStructure.updateClientConfig(LocalOs.Instance,
            ClientStructure.getClientConfigFile(ClientStructure.getClientPath(_project, name)), new ClientConfig { Url = url });
        Explorer.ShowClient(name);
        return ClientStructure.loadClients(LocalOs.Instance, _project).Single();
    }

    /// <summary>
    /// Polls get every 20 ms for up to 30 seconds and gives the first non-null result. T is limited
    /// to classes so that null can mean "not yet"; a bool condition is written as "" or null. If
    /// nothing comes, it throws TimeoutException.
    /// </summary>
    private static async Task<T> WaitFor<T>(Func<T?> get) where T : class
    {
        // The delay sits in the loop's step, so the first check runs at once and each later one
        // only after a failed check.
        for (var until = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < until; await Task.Delay(20))
        {
            if (get() is { } value)
            {
                return value;
            }
        }

        throw new TimeoutException("The expected state did not come");
    }
}
