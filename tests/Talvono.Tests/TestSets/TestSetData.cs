using System.Collections.Concurrent;
using Grpc.Core;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc;
using Talvono.Tests.Grpc;
using static Talvono.Tests.FuncTests.FuncTestData;

namespace Talvono.Tests.TestSets;

/// <summary>
/// Clients with functional tests of the test server's EchoService, and test set runs as the test set
/// tab makes them.
/// </summary>
internal static class TestSetData
{
    public static ClientGroup client(string path, string url = "") =>
        new("echo", path, [], [], [], FSharpOption<ClientConfig>.Some(new ClientConfig { Url = url }), []);

    /// <summary>
    /// Writes FuncTests/name.ft in the client folder: a call of the EchoService method with request
    /// (JSON) checked by rules. Gives the file.
    /// </summary>
    public static async Task<string> writeTest(string clientPath, string name, string methodName, string request,
        params FuncTestValidationRule[] rules)
    {
        var method = await StubProtos.echoMethod(methodName);
        var test = create(method, [message(requestType(method), request), new Metadata(), null, CancellationToken.None],
            null, null, false, rules) with { Details = new FuncTestDetails(name, $"{name} checks the echo") };
        var file = Path.Combine(Directory.CreateDirectory(FuncTestStructure.getTestsPath(clientPath)).FullName,
            name + Ext.funcTestExt);
        File.WriteAllText(file, new ExportFuncTestFeature(LocalOs.Instance, "", test, clientPath).ExportToJson());
        return file;
    }

    /// <summary>
    /// The tests of a test set file read as the test set tab reads them; each tells running when it
    /// starts and ends ("name:True", "name:False").
    /// </summary>
    public static async Task<CallTestSetFeature.FuncTestArg[]> args(string testSetFile, string clientPath,
        ConcurrentQueue<string>? running = null)
    {
        var args = new List<CallTestSetFeature.FuncTestArg>();
        foreach (var (isActive, file) in TestSetStructure.getFuncTests(LocalOs.Instance, testSetFile, clientPath))
        {
            var json = File.ReadAllText(file);
            var method = await StubProtos.echoMethod(Instance.jsonSelectObject<string>("$.TestInput.Method", json).ResultValue);
            var (test, input) = new FuncTestJsonReader(json, method).Read();
            var name = test.Details.Name;
            args.Add(new CallTestSetFeature.FuncTestArg(r => running?.Enqueue($"{name}:{r}"))
            {
                File = file,
                Name = name,
                MethodParams = input.MethodParameters,
                FuncTestDataParams = test,
                RequestStream = input.RequestStream?.Value,
                IsActive = isActive,
            });
        }

        return args.ToArray();
    }
}
