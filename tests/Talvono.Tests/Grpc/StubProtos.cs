using System.Reflection;
using Talvono.Grpc;

namespace Talvono.Tests.Grpc;

/// <summary>
/// The test server's protos, and the client of its EchoService generated and compiled from them once.
/// </summary>
internal static class StubProtos
{
    public static readonly string Dir = Find();

    private static readonly Lazy<Task<Type>> EchoClient = new(CompileEchoClient);

    /// <summary>
    /// The EchoService client's method named name, as ServiceClient.findMethods gives it.
    /// </summary>
    public static async Task<MethodInfo> echoMethod(string name) =>
        ServiceClient.findMethods(await EchoClient.Value).Single(m => m.Name == name);

    private static async Task<Type> CompileEchoClient()
    {
        var dir = Path.Combine(Path.GetTempPath(), "talvono-tests-" + Guid.NewGuid().ToString("N"));
        try
        {
            var sources = (await ClientCode.generateFromProtos([Path.Combine(Dir, "echo.proto")], dir)).ResultValue;
            var assembly = (await ClientCompiler.compile(sources, Path.Combine(dir, "Echo.dll"))).ResultValue;
            return ServiceClient.findClientType(assembly, "talvono.test.EchoService").ResultValue;
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    private static string Find()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var protos = Path.Combine(dir.FullName, "stubs", "GrpcTestServer", "Protos");
            if (Directory.Exists(protos)) return protos;
        }

        throw new DirectoryNotFoundException("stubs/GrpcTestServer/Protos");
    }
}
