using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

/// <summary>
/// Layout of a client folder inside a project: the generated C# sources and the compiled dll,
/// a client file (service, source, description, dll, sources, methods) and a config file (server URL).
/// </summary>
public static class ClientStructure
{
    /// <summary>
    /// Folder of the requests saved on their own.
    /// </summary>
    public const string AutoSaveFolderName = "AutoSave";

    private const string ClientFileName = "client.json";
    private const string ConfigFileName = "config.json";

    public static string getClientPath(Project project, string clientName) => Path.Combine(project.Path, clientName);

    public static string getClientConfigFile(string clientPath) => Path.Combine(clientPath, ConfigFileName);

    /// <summary>
    /// Folder of the requests the user saved as files; each lists under the method its file names.
    /// </summary>
    public static string getRequestsPath(string clientPath) => Path.Combine(clientPath, "Requests");

    /// <summary>
    /// Folder of the requests of the method tabs open when the app last closed, one file per method.
    /// </summary>
    public static string getAutoSavePath(string clientPath) => Path.Combine(clientPath, AutoSaveFolderName);

    /// <summary>
    /// Creates the client folder in the project (sources and dll given from elsewhere are copied into it)
    /// and writes its client and config files. A client made from a reflection URL gets the URL's
    /// address as its server URL; one made from .proto files gets none.
    /// </summary>
    public static async Task addClient(IOs io, Project project, string clientName, string serviceName,
        string protoOrUrl, string description, string[] csFiles, string dll, string[] methods)
    {
        if (string.IsNullOrWhiteSpace(clientName) || clientName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            throw new ArgumentException($"Not a valid client name: '{clientName}'");
        var clientPath = getClientPath(project, clientName);
        var clientFile = Path.Combine(clientPath, ClientFileName);
        if (io.File.Exists(clientFile))
            throw new IOException($"The project already has a client named {clientName}");

        io.Dir.CreateDirectory(clientPath);
        var client = new
        {
            Service = serviceName,
            Source = protoOrUrl,
            Description = description,
            Dll = string.IsNullOrEmpty(dll) ? "" : KeepInFolder(io, clientPath, dll),
            CodeFiles = csFiles.Select(f => KeepInFolder(io, clientPath, f)).ToArray(),
            Methods = methods
        };
        io.File.WriteAllText(clientFile, client.jsonSerialize());

        var url = Uri.TryCreate(protoOrUrl, UriKind.Absolute, out var uri) && uri.Scheme is "http" or "https"
            ? uri.GetLeftPart(UriPartial.Authority)
            : "";
        await updateClientConfig(io, getClientConfigFile(clientPath), new ClientConfig { Url = url });
    }

    /// <summary>
    /// The service (package.Service) whose client the client folder holds; "" when its client file names none.
    /// </summary>
    public static string getClientService(IOs io, string clientPath) =>
        JObject.Parse(io.File.ReadAllText(Path.Combine(clientPath, ClientFileName)))["Service"]?.ToString() ?? "";

    public static async Task updateClientConfig(IOs io, string clientConfigFile, ClientConfig cfg) =>
        io.File.WriteAllText(clientConfigFile, cfg.jsonSerialize());

    /// <summary>
    /// The clients of a project, with their functional and performance tests: its sub-folders holding
    /// a client file, by name. A client without a readable config file gets an empty one; an
    /// unreadable client file is logged and left out.
    /// </summary>
    public static ClientGroup[] loadClients(IOs io, Project project) =>
        io.Dir.GetDirectories(project.Path)
            .Where(dir => io.File.Exists(Path.Combine(dir, ClientFileName)))
            .Order(StringComparer.Ordinal)
            .Select(dir => LoadClient(io, dir))
            .OfType<ClientGroup>()
            .ToArray();

    private static ClientGroup? LoadClient(IOs io, string clientPath)
    {
        try
        {
            var client = JObject.Parse(io.File.ReadAllText(Path.Combine(clientPath, ClientFileName)));
            var codeFiles = client["CodeFiles"]?.ToObject<string[]>() ?? [];
            var methods = client["Methods"]?.ToObject<string[]>() ?? [];
            return new ClientGroup(Path.GetFileName(clientPath), clientPath,
                methods.Select(m => new ClientMethod(m)).ToArray(), FuncTestStructure.getFuncTests(io, clientPath),
                PerfTestStructure.getPerfTests(io, clientPath),
                FSharpOption<ClientConfig>.Some(LoadConfig(io, getClientConfigFile(clientPath))),
                codeFiles.Select(f => Path.Combine(clientPath, f)).ToArray());
        }
        catch (Exception e)
        {
            io.Log.Error(e);
            return null;
        }
    }

    private static ClientConfig LoadConfig(IOs io, string configFile)
    {
        if (!io.File.Exists(configFile)) return new ClientConfig();
        try
        {
            return JsonConvert.DeserializeObject<ClientConfig>(io.File.ReadAllText(configFile)) ?? new ClientConfig();
        }
        catch (JsonException e)
        {
            io.Log.Error(e);
            return new ClientConfig();
        }
    }

    /// <summary>
    /// The file's name in the client folder, copying it there when it lies elsewhere.
    /// </summary>
    private static string KeepInFolder(IOs io, string clientPath, string file)
    {
        var name = Path.GetFileName(file);
        var target = Path.Combine(clientPath, name);
        if (Path.GetFullPath(file) != Path.GetFullPath(target)) io.File.Copy(file, target);
        return name;
    }
}
