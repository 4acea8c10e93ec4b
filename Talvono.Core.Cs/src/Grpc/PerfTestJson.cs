using System.Collections;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc;

/// <summary>
/// The JSON of a performance test file: TestInput (as a functional test file holds it: ClientType,
/// Method, MethodParameters, RequestStream), Details, Settings, Status.
/// </summary>
public static class PerfTestJson
{
    /// <summary>
    /// The settings a new test starts with, those the parameters view starts with.
    /// </summary>
    private static readonly PerfTestSettings DefaultSettings = new(PerfLoadType.Const, 100, 1000, 100, 300, 10, 15);

    /// <summary>
    /// A new test of method: default settings, no request (it reads back with the default one).
    /// </summary>
    public static PerfTestDataParams draft(MethodInfo method, PerfTestDetails details) =>
        new(details, method, typeof(FuncTestJsonReader.TestInputArgs), GrpcMethod.responseType(method), DefaultSettings,
            PerfTestStatus.Draft, null, []);

    public static string write(PerfTestDataParams test) =>
        new JObject
        {
            ["TestInput"] = FuncTestJson.testInput(test.Method, test.ExportInstance),
            ["Details"] = JToken.FromObject(test.Details, FuncTestJson.Serializer),
            ["Settings"] = JToken.FromObject(test.Settings, FuncTestJson.Serializer),
            ["Status"] = JToken.FromObject(test.Status, FuncTestJson.Serializer),
        }.ToString(Formatting.Indented);

    /// <summary>
    /// The test a file holds for method and the arguments of its calls; missing values are those of a
    /// draft. Throws when the file does not fit the method.
    /// </summary>
    public static (PerfTestDataParams, FuncTestJsonReader.TestInputArgs) read(string text, MethodInfo method)
    {
        var json = (JObject)ProtoJson.parse(text);
        var args = FuncTestJsonReader.readInput(json, method);
        var missing = draft(method, new PerfTestDetails("", ""));
        var test = missing with
        {
            Details = FuncTestJsonReader.Value(json, "Details", missing.Details),
            Settings = FuncTestJsonReader.Value(json, "Settings", missing.Settings),
            Status = FuncTestJsonReader.Value(json, "Status", missing.Status),
            ExportInstance = args,
            RequestStream = ((IEnumerable?)args.RequestStream?.Value)?.Cast<object>().ToList() ?? [],
        };
        return (test, args);
    }
}
