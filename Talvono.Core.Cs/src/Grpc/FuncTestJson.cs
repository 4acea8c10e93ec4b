using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Talvono.Core;

namespace Talvono.Grpc;

/// <summary>
/// The JSON of a functional test file:
/// TestInput {ClientType, Method, MethodParameters {request, headers, deadline, cancellationToken},
/// RequestStream}, Details, ExpectedResponse, Validations, Settings, Status. Messages are protobuf JSON.
/// </summary>
public static class FuncTestJson
{
    internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        Converters = { new StringEnumConverter() }
    });

    /// <summary>
    /// The file's text. A test without an ExportInstance (a new draft) holds no request: it reads back
    /// with the default one.
    /// </summary>
    public static string write(FuncTestDataParams test)
    {
        var json = new JObject
        {
            ["TestInput"] = testInput(test.Method, test.ExportInstance),
            ["Details"] = JToken.FromObject(test.Details, Serializer),
            ["ExpectedResponse"] = ProtoJson.toToken(test.ExpectedResponse),
            ["Validations"] = JToken.FromObject(test.Validations, Serializer),
            ["Settings"] = JToken.FromObject(test.Settings, Serializer),
            ["Status"] = JToken.FromObject(test.Status, Serializer),
        };
        return json.ToString(Formatting.Indented);
    }

    /// <summary>
    /// The TestInput of a test file; exportInstance: a FuncTestJsonReader.TestInputArgs, or null for a
    /// test that holds no request.
    /// </summary>
    internal static JObject testInput(MethodInfo method, object? exportInstance)
    {
        var input = exportInstance as FuncTestJsonReader.TestInputArgs;
        return new JObject
        {
            ["ClientType"] = method.DeclaringType!.FullName,
            ["Method"] = method.Name,
            ["MethodParameters"] = input is null
                ? JValue.CreateNull()
                : new JObject(method.GetParameters().Zip(input.MethodParameters,
                    (p, v) => new JProperty(p.Name!, ProtoJson.toToken(v)))),
            ["RequestStream"] = ProtoJson.toToken(input?.RequestStream?.Value),
        };
    }
}
