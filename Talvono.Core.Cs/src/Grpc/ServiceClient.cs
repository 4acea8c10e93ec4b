using System.Reflection;
using Grpc.Core;
using Microsoft.FSharp.Core;

namespace Talvono.Grpc;

/// <summary>
/// The client classes that protoc's gRPC plugin generates: `Service+ServiceClient`, based on ClientBase.
/// </summary>
public static class ServiceClient
{
    /// <summary>
    /// One method per RPC, in declaration order: the asynchronous overload taking
    /// (request?, Metadata headers, DateTime? deadline, CancellationToken).
    /// </summary>
    public static MethodInfo[] findMethods(Type clientType)
    {
        ArgumentNullException.ThrowIfNull(clientType);
        return clientType
            .GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(m => GrpcMethod.tryGetMethodType(m) != null && HasCallArguments(m))
            .OrderBy(m => m.MetadataToken)
            .ToArray();
    }

    /// <summary>
    /// The client type of a service, by its full name (package.Service) or its bare name.
    /// </summary>
    public static FSharpResult<Type, Exception> findClientType(Assembly assembly, string serviceName)
    {
        var found = assembly.GetTypes().FirstOrDefault(t =>
            t.DeclaringType is { } service && t.Name == service.Name + "Client" && IsClientBase(t.BaseType) &&
            (service.Name == serviceName || ServiceFullName(service) == serviceName));
        return found != null
            ? FSharpResult<Type, Exception>.NewOk(found)
            : FSharpResult<Type, Exception>.NewError(
                new KeyNotFoundException($"No client of the service {serviceName} in {assembly.GetName().Name}"));
    }

    private static bool HasCallArguments(MethodInfo m)
    {
        var types = m.GetParameters().Select(p => p.ParameterType).ToArray();
        return types.Length >= 3 &&
               types[^3] == typeof(Metadata) &&
               types[^2] == typeof(DateTime?) &&
               types[^1] == typeof(CancellationToken);
    }

    private static bool IsClientBase(Type? type) =>
        type is { IsGenericType: true } && type.GetGenericTypeDefinition() == typeof(ClientBase<>);

    /// <summary>
    /// The generated service class keeps its full name in a private static field.
    /// </summary>
    private static string? ServiceFullName(Type service) =>
        service.GetField("__ServiceName", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as string;
}
