using System.Reflection;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Messages;

namespace Talvono.Features;

/// <summary>
/// Compiles the C# sources of a client and keeps the assemblies, so that methods can be found by the
/// client class's name later.
/// </summary>
public class CompileFeature
{
    // Newest first.
    private static readonly List<Assembly> _assemblies = [];

    private readonly IOs _io;
    private readonly string _clientName;

    public CompileFeature(IOs io, string clientName)
    {
        _io = io;
        _clientName = clientName;
    }

    /// <summary>
    /// The client class of the last compile; null until one succeeds.
    /// </summary>
    public Type? ClientType { get; private set; }

    /// <summary>
    /// Compiles csFiles into dllPath and gives the client class of serviceName (package.Service).
    /// </summary>
    public async Task<FSharpResult<Type, Exception>> Compile(string[] csFiles, string dllPath, string serviceName)
    {
        var compiled = await ClientCompiler.compile(csFiles, dllPath);
        if (compiled.IsError)
        {
            return FSharpResult<Type, Exception>.NewError(compiled.ErrorValue);
        }

        lock (_assemblies)
        {
            _assemblies.Insert(0, compiled.ResultValue);
        }

        var clientType = ServiceClient.findClientType(compiled.ResultValue, serviceName);
        if (clientType.IsOk)
        {
            ClientType = clientType.ResultValue;
        }

        return clientType;
    }

    /// <summary>
    /// Compiles the sources of a client added earlier, in its folder, for the service its client file
    /// names. Publishes ClientCompileMessage before and after (with the client class when it
    /// compiled); errors go to the log.
    /// </summary>
    public async Task CompileExisting(string[] codeFiles)
    {
        GlobalHub.publish(new ClientCompileMessage(true, _clientName));
        try
        {
            if (codeFiles.Length == 0)
            {
                throw new InvalidOperationException($"The client {_clientName} has no sources to compile");
            }

            var clientPath = Path.GetDirectoryName(codeFiles[0])!;
            var serviceName = ClientStructure.getClientService(_io, clientPath);
            var result = await Compile(codeFiles, Path.Combine(clientPath, _clientName + ".dll"), serviceName);
            if (result.IsError)
            {
                _io.Log.Error(result.ErrorValue);
            }
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
        }
        finally
        {
            GlobalHub.publish(new ClientCompileMessage(false, _clientName, ClientType));
        }
    }

    /// <summary>
    /// The client class of serviceName (package.Service) from the newest assembly that has one; null when
    /// no compiled client has it.
    /// </summary>
    public static Type? FindClientType(string serviceName)
    {
        Assembly[] assemblies;
        lock (_assemblies)
        {
            assemblies = _assemblies.ToArray();
        }

        return assemblies
            .Select(a => ServiceClient.findClientType(a, serviceName))
            .Where(r => r.IsOk)
            .Select(r => r.ResultValue)
            .FirstOrDefault();
    }

    /// <summary>
    /// The method named methodName of a client added earlier (clientName: its name), compiling the
    /// client first when no compiled client has its service; null when it has no such method or does
    /// not compile.
    /// </summary>
    public static async Task<MethodInfo?> FindClientMethod(IOs io, ClientGroup client, string clientName,
        string methodName)
    {
        var clientType = FindClientType(ClientStructure.getClientService(io, client.Path));
        if (clientType is null)
        {
            var compile = new CompileFeature(io, clientName);
            await compile.CompileExisting(client.CodeFiles);
            clientType = compile.ClientType;
        }

        return clientType is null ? null : ServiceClient.findMethods(clientType).FirstOrDefault(m => m.Name == methodName);
    }

    /// <summary>
    /// The method named methodName of the client class typeName (its full name), from the newest
    /// assembly that has it; null when no compiled client has it.
    /// </summary>
    public static MethodInfo? FindMethod(string typeName, string methodName)
    {
        Assembly[] assemblies;
        lock (_assemblies)
        {
            assemblies = _assemblies.ToArray();
        }

        var name = typeName.Split(',')[0].Trim();
        return assemblies
            .Select(a => a.GetType(name))
            .OfType<Type>()
            .Select(t => ServiceClient.findMethods(t).FirstOrDefault(m => m.Name == methodName))
            .FirstOrDefault(m => m != null);
    }
}
