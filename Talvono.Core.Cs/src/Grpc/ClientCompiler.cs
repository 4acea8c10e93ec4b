using System.Reflection;
using System.Runtime.Loader;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.FSharp.Core;

namespace Talvono.Grpc;

/// <summary>
/// Compiles generated client sources in-process.
/// </summary>
public static class ClientCompiler
{
    private static readonly Lazy<MetadataReference[]> References = new(() =>
        (AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") as string ?? "")
        .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries)
        .Concat([
            typeof(Google.Protobuf.IMessage).Assembly.Location,
            typeof(global::Grpc.Core.ClientBase).Assembly.Location,
            typeof(global::Grpc.Net.Client.GrpcChannel).Assembly.Location
        ])
        .Where(p => p != "")
        .DistinctBy(Path.GetFileName)
        .Select(p => (MetadataReference)MetadataReference.CreateFromFile(p))
        .ToArray());

    /// <summary>
    /// Compiles csFiles into dllPath and loads the assembly. Its own load context lets a client be
    /// compiled again under the same name; Google.Protobuf and Grpc still come from the app's context,
    /// so the client's types work with them. Compile errors come back as the Error, with their messages.
    /// </summary>
    public static Task<FSharpResult<Assembly, Exception>> compile(string[] csFiles, string dllPath) => Task.Run(() =>
    {
        try
        {
            var name = Path.GetFileNameWithoutExtension(dllPath);
            var parse = new CSharpParseOptions(LanguageVersion.Latest);
            var trees = csFiles.Select(f => CSharpSyntaxTree.ParseText(File.ReadAllText(f), parse, f));
            var compilation = CSharpCompilation.Create(name, trees, References.Value,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                    optimizationLevel: OptimizationLevel.Release));

            using var dll = new MemoryStream();
            var emitted = compilation.Emit(dll);
            if (!emitted.Success)
            {
                var errors = emitted.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Take(20);
                throw new InvalidOperationException("Compile failed:\n" + string.Join("\n", errors));
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dllPath))!);
            File.WriteAllBytes(dllPath, dll.ToArray());
            dll.Position = 0;
            var assembly = new AssemblyLoadContext(name).LoadFromStream(dll);
            return FSharpResult<Assembly, Exception>.NewOk(assembly);
        }
        catch (Exception e)
        {
            return FSharpResult<Assembly, Exception>.NewError(e);
        }
    });
}
