using System.Reflection;
using Talvono.Grpc;
using Talvono.Tests.Grpc;
using Talvono.ViewModels.Types;

namespace Talvono.Tests.Types;

/// <summary>
/// The client of the test server's TypesService, generated and compiled once, and a way to reach the
/// nodes of a tree by their titles.
/// </summary>
internal static class TypesProtos
{
    private static readonly Lazy<Task<Type>> TypesClient = new(CompileTypesClient);

    public static async Task<MethodInfo> typesMethod(string name) =>
        ServiceClient.findMethods(await TypesClient.Value).Single(m => m.Name == name);

    /// <summary>
    /// The node reached from node through children titled path.
    /// </summary>
    public static T Node<T>(TypeBase node, params string[] path) where T : TypeBase =>
        (T)path.Aggregate(node, (n, title) => n.Nodes.Single(c => c.Title == title));

    private static async Task<Type> CompileTypesClient()
    {
        var dir = Path.Combine(Path.GetTempPath(), "talvono-tests-" + Guid.NewGuid().ToString("N"));
        try
        {
            var sources = (await ClientCode.generateFromProtos([Path.Combine(StubProtos.Dir, "types.proto")], dir)).ResultValue;
            var assembly = (await ClientCompiler.compile(sources, Path.Combine(dir, "Types.dll"))).ResultValue;
            return ServiceClient.findClientType(assembly, "talvono.test.TypesService").ResultValue;
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
