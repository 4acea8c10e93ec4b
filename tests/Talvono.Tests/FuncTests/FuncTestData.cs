using System.Reflection;
using Google.Protobuf;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Dynamic;

namespace Talvono.Tests.FuncTests;

/// <summary>
/// Functional tests made as the test views make them, and messages of a compiled client.
/// </summary>
internal static class FuncTestData
{
    public static FuncTestDataParams create(MethodInfo method, object[] methodParams, object? requestStream,
        object? expected, bool compare, params FuncTestValidationRule[] rules)
    {
        var (instance, type) = new ExportRequestFeature(method, methodParams, requestStream).GetExportInstance().ResultValue;
        return new FuncTestDataParams(new FuncTestDetails("echo test", "checks the echo"), method, type, expected,
            DynamicTypes.emitResponseClassForMethod(method, false).ResultValue, new FuncTestSettings(""),
            new FuncTestValidations(compare, rules), FuncTestStatus.Draft, instance);
    }

    public static FuncTestValidationRule rule(string path, string value, bool active = true,
        MatchConditionTarget target = MatchConditionTarget.Response) =>
        new(path, MatchCondition.IsEqualTo, target, value, path, active, $"{path} is not {value}");

    /// <summary>
    /// A message of type (a generated message class), from its protobuf JSON.
    /// </summary>
    public static IMessage message(Type type, string json) =>
        JsonParser.Default.Parse(json, ((IMessage)Activator.CreateInstance(type)!).Descriptor);

    /// <summary>
    /// The request type of a unary or server-streaming method.
    /// </summary>
    public static Type requestType(MethodInfo method) => method.GetParameters()[0].ParameterType;

    public static Type responseType(MethodInfo method) => method.ReturnType.GetGenericArguments()[^1];
}
