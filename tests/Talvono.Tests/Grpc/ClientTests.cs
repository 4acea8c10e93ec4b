using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Stubs.GrpcTest;

namespace Talvono.Tests.Grpc;

public class ClientTests : IDisposable
{
    private static readonly string Protos = StubProtos.Dir;

    private readonly string _root = Path.Combine(Path.GetTempPath(), "talvono-tests-" + Guid.NewGuid().ToString("N"));
    private readonly LocalOs _io;
    private readonly Project _project;

    public ClientTests()
    {
        _io = new LocalOs(_root);
        _project = new Project(Directory.CreateDirectory(Path.Combine(_root, "Project")).FullName);
    }

    public void Dispose() => Directory.Delete(_root, true);

    [Fact]
    public async Task A_client_added_from_protos_has_the_rpcs_of_the_service()
    {
        string[] protos = [Path.Combine(Protos, "echo.proto"), Path.Combine(Protos, "types.proto")];

        var services = (await ClientCode.listServices(protos)).ResultValue;
        var methods = await AddClient("Echo", "talvono.test.EchoService", protos[0],
            dir => ClientCode.generateFromProtos(protos, dir));

        Assert.Equal(["talvono.test.EchoService", "talvono.test.TypesService"], services);
        Assert.Equal(["EchoAsync", "ServerStream", "ClientStream", "Duplex"], methods);
        var client = ClientStructure.loadClients(_io, _project).Single();
        Assert.Equal(methods, client.Methods.Select(m => m.Name));
        Assert.All(client.CodeFiles, f => Assert.True(File.Exists(f)));
        Assert.Equal("", client.Config.Value.Url);
    }

    [Fact]
    public async Task A_client_added_from_a_reflection_url_has_the_rpcs_of_the_service()
    {
        await using var server = TestServer.Start(0);

        var services = (await ClientCode.discoverServices(server.Url)).ResultValue;
        var methods = await AddClient("Types", "talvono.test.TypesService", server.Url,
            dir => ClientCode.generateFromReflection(server.Url, dir));

        Assert.Equal(["talvono.test.EchoService", "talvono.test.TypesService"], services.Order());
        Assert.Equal(["RoundtripAsync", "PingAsync"], methods);
        Assert.Equal(server.Url, ClientStructure.loadClients(_io, _project).Single().Config.Value.Url);
    }

    [Fact]
    public async Task A_malformed_proto_gives_protocs_error()
    {
        var proto = Path.Combine(_root, "bad.proto");
        await File.WriteAllTextAsync(proto, "syntax = \"proto3\";\nservice Bad { rpc X (Missing) returns (Missing); }\n");

        var result = await ClientCode.generateFromProtos([proto], Path.Combine(_root, "out"));

        Assert.True(result.IsError);
        Assert.Contains("bad.proto", result.ErrorValue.Message);
    }

    [Fact]
    public async Task An_unreachable_reflection_url_gives_an_error()
    {
        var result = await ClientCode.discoverServices("http://127.0.0.1:1");

        Assert.True(result.IsError);
    }

    [Fact]
    public async Task A_saved_client_config_is_loaded_back()
    {
        await ClientStructure.addClient(_io, _project, "Echo", "talvono.test.EchoService",
            Path.Combine(Protos, "echo.proto"), "", [], "", []);
        var path = ClientStructure.getClientPath(_project, "Echo");

        await ClientStructure.updateClientConfig(_io, ClientStructure.getClientConfigFile(path),
            new ClientConfig { Url = "http://127.0.0.1:5001" });

        Assert.Equal("http://127.0.0.1:5001", ClientStructure.loadClients(_io, _project).Single().Config.Value.Url);
    }

    /// <summary>
    /// Generates, compiles and adds a client to the project as the add-client overlay does;
    /// gives the names of the client type's methods.
    /// </summary>
    private async Task<string[]> AddClient(string name, string service, string protoOrUrl,
        Func<string, Task<Microsoft.FSharp.Core.FSharpResult<string[], Exception>>> generate)
    {
        var dir = ClientStructure.getClientPath(_project, name);
        var sources = (await generate(dir)).ResultValue;
        var dll = Path.Combine(dir, name + ".dll");
        var assembly = (await ClientCompiler.compile(sources, dll)).ResultValue;
        var methods = ServiceClient.findMethods(ServiceClient.findClientType(assembly, service).ResultValue)
            .Select(m => m.Name).ToArray();
        await ClientStructure.addClient(_io, _project, name, service, protoOrUrl, "", sources, dll, methods);
        return methods;
    }
}
