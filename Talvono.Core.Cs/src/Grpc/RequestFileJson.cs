using System.Reflection;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talvono.Grpc;

/// <summary>
/// The JSON of a request file: the TestInput of a functional test file on its own (ClientType, Method,
/// MethodParameters, RequestStream), so that <c>$.Method</c> names the method.
/// </summary>
public static class RequestFileJson
{
    /// <summary>
    /// The file's text for a call of method with parameters (as ServiceClient.findMethods' overload takes
    /// them) and, for a method that writes a stream, the list of its requests (null for the others).
    /// </summary>
    public static string write(MethodInfo method, object[] parameters, object? requestStream) =>
        FuncTestJson.testInput(method, new FuncTestJsonReader.TestInputArgs(parameters,
                requestStream is null ? null : FSharpOption<object>.Some(requestStream)))
            .ToString(Formatting.Indented);

    /// <summary>
    /// The arguments a request file holds for method, with defaults for missing values. Throws when the
    /// text is no JSON object or does not fit the method.
    /// </summary>
    public static FuncTestJsonReader.TestInputArgs read(string text, MethodInfo method) =>
        FuncTestJsonReader.readInput(new JObject { ["TestInput"] = (JObject)ProtoJson.parse(text) }, method);
}
