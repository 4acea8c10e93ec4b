using System.Reflection;
using Microsoft.FSharp.Core;
using Newtonsoft.Json.Linq;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc;

/// <summary>
/// Reads a functional test file (<see cref="FuncTestJson"/>) into the values of method, the method its
/// TestInput names.
/// </summary>
public class FuncTestJsonReader
{
    private readonly string _json;
    private readonly MethodInfo? _method;

    public FuncTestJsonReader(string json, MethodInfo? method)
    {
        _json = json;
        _method = method;
    }

    /// <summary>
    /// The arguments of a call: MethodParameters as ServiceClient.findMethods' overload takes them
    /// (the CancellationToken last), and for client-streaming and duplex methods the list of requests
    /// to write (null for the others).
    /// </summary>
    public sealed record TestInputArgs(object[] MethodParameters, FSharpOption<object>? RequestStream);

    /// <summary>
    /// The test and the arguments of its call; missing values get defaults (a new request, no headers,
    /// no deadline, a token, no requests to write). Throws when the method is not known or the file
    /// does not fit it.
    /// </summary>
    public (FuncTestDataParams, TestInputArgs) Read()
    {
        var method = _method ??
                     throw new InvalidOperationException("The method of the test is not known: compile its client");
        var json = (JObject)ProtoJson.parse(_json);
        var args = readInput(json, method);

        var responseType = GrpcMethod.responseType(method);
        var expectedToken = json["ExpectedResponse"];
        var expected = expectedToken switch
        {
            JArray => ProtoJson.fromToken(expectedToken, typeof(List<>).MakeGenericType(responseType)),
            JObject => ProtoJson.fromToken(expectedToken, responseType),
            _ => null,
        };

        var test = new FuncTestDataParams(
            Value(json, "Details", new FuncTestDetails("", "")),
            method,
            typeof(TestInputArgs),
            expected,
            expected?.GetType() ?? responseType,
            Value(json, "Settings", new FuncTestSettings("")),
            Value(json, "Validations", new FuncTestValidations(false, [])),
            Value(json, "Status", FuncTestStatus.Draft),
            args);
        return (test, args);
    }

    /// <summary>
    /// The arguments the TestInput of a test file holds for method, with defaults for missing values.
    /// </summary>
    internal static TestInputArgs readInput(JObject json, MethodInfo method)
    {
        var given = json.SelectToken("TestInput.MethodParameters") as JObject;
        var parameters = method.GetParameters()
            .Select(p => ProtoJson.fromToken(given?[p.Name!], p.ParameterType))
            .ToArray();
        var requestStream = GrpcMethod.hasRequestStream(method)
            ? FSharpOption<object>.Some(ProtoJson.fromToken(json.SelectToken("TestInput.RequestStream") ?? new JArray(),
                typeof(List<>).MakeGenericType(GrpcMethod.requestType(method)))!)
            : null;
        return new TestInputArgs(parameters!, requestStream);
    }

    internal static T Value<T>(JObject json, string name, T missing) =>
        json[name] is { Type: not JTokenType.Null } token ? token.ToObject<T>(FuncTestJson.Serializer)! : missing;
}
