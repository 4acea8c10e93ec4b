using Microsoft.FSharp.Core;

namespace Talvono.Grpc;

/// <summary>
/// The services behind .proto files or a reflection URL, and the C# sources of their clients
/// (protoc with the gRPC plugin, clients only).
/// </summary>
public static class ClientCode
{
    /// <summary>
    /// Full names (package.Service) of the services a server offers through reflection.
    /// </summary>
    public static Task<FSharpResult<string[], Exception>> discoverServices(string reflectionUrl) =>
        Try(() => ReflectionFiles.services(reflectionUrl));

    /// <summary>
    /// Full names (package.Service) of the services in .proto files.
    /// </summary>
    public static Task<FSharpResult<string[], Exception>> listServices(string[] protoFiles) =>
        WithSet(async set =>
        {
            await ProtoTools.describe(protoFiles, set);
            return ProtoTools.services(set);
        });

    /// <summary>
    /// Writes the C# sources of the .proto files (and of the files they import) into outDir; gives their paths.
    /// </summary>
    public static Task<FSharpResult<string[], Exception>> generateFromProtos(string[] protoFiles, string outDir) =>
        WithSet(async set =>
        {
            await ProtoTools.describe(protoFiles, set);
            return await ProtoTools.generate(set, outDir);
        });

    /// <summary>
    /// Writes the C# sources of the files a server describes through reflection into outDir; gives their paths.
    /// </summary>
    public static Task<FSharpResult<string[], Exception>> generateFromReflection(string reflectionUrl, string outDir) =>
        WithSet(async set =>
        {
            await ProtoTools.writeSet(await ReflectionFiles.files(reflectionUrl), set);
            return await ProtoTools.generate(set, outDir);
        });

    private static Task<FSharpResult<string[], Exception>> WithSet(Func<string, Task<string[]>> use) =>
        Try(async () =>
        {
            var set = Path.GetTempFileName();
            try
            {
                return await use(set);
            }
            finally
            {
                File.Delete(set);
            }
        });

    private static async Task<FSharpResult<string[], Exception>> Try(Func<Task<string[]>> run)
    {
        try
        {
            return FSharpResult<string[], Exception>.NewOk(await run());
        }
        catch (Exception e)
        {
            return FSharpResult<string[], Exception>.NewError(e);
        }
    }
}
