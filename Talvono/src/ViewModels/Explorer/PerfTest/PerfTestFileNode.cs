using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Grpc;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer.PerfTest;

/// <summary>
/// A performance test file: it opens in a tab and is exported on its own.
/// </summary>
public class PerfTestFileNode : FileNode
{
    private string _methodName = "";

    public PerfTestFileNode(string fullPath) : base(fullPath)
    {
        // Perf files can be opened from the tree; the flag is set once, here.
        CanOpen = true;
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand ExportCommand { get; }

    /// <summary>
    /// The name of the method the test calls, as its file holds it.
    /// </summary>
    public string MethodName
    {
        get => _methodName;
        private set => RaiseAndSetIfChanged(ref _methodName, value);
    }

    /// <summary>
    /// Reads the method's name from the file; the tooltip shows it.
    /// </summary>
    public override void Init()
    {
        Exec(() =>
        {
            var name = Instance.jsonSelectObject<string>("$.TestInput.Method", Io.File.ReadAllText(FullPath));
            MethodName = name.IsOk ? name.ResultValue : "";
            SubTitle = name.IsOk ? $"Calls {MethodName}" : "Not a readable performance test";
        });
    }

    /// <summary>
    /// The method the test calls, from its client's compiled class. When the client is not compiled
    /// yet, gives null, compiles the client and then asks for the test to be shown.
    /// </summary>
    public MethodInfo? ResolveMethod()
    {
        try
        {
            return FindMethod();
        }
        catch (Exception e)
        {
            Io.Log.Error(e);
            return null;
        }
    }

    private MethodInfo? FindMethod()
    {
        var root = FindParentNode<PerfTestRootNode>();
        if (MethodName == "")
        {
            Init();
        }

        var clientType = root.ClientType ??
                         CompileFeature.FindClientType(ClientStructure.getClientService(Io, root.ClientPath));
        if (clientType != null)
        {
            var method = ServiceClient.findMethods(clientType).FirstOrDefault(m => m.Name == MethodName);
            if (method == null)
            {
                Io.Log.Error($"The client {root.Client.Name} has no method {MethodName} for {Title}");
            }
            else if (GrpcMethod.getMethodType(method) == MethodType.DuplexStreaming)
            {
                Io.Log.Warn($"{Title}: performance tests of duplex streaming methods cannot run");
                return null;
            }

            return method;
        }

        var client = root.Client;
        var file = FullPath;
        Io.Log.Info($"Compiling {client.Name} to open {Title}");
        Task.Run(async () =>
        {
            if (await CompileFeature.FindClientMethod(Io, client, client.Name, MethodName) != null)
            {
                GlobalHub.publish(new ShowPerfTestMessage(file, client));
            }
        });
        return null;
    }

    private Task OnExport()
    {
        var share = new SharingFeature();
        return share.Export(Io, Path.GetFileNameWithoutExtension(FullPath) + "_test_export.zip",
            zipFile => share.ShareFilesPerfTests(Io, zipFile, [FullPath], FindParentNode<PerfTestRootNode>().Client));
    }
}
