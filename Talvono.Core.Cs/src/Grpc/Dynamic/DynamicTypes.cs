using System.Collections;
using System.Reflection;
using Grpc.Core;
using Microsoft.FSharp.Core;
using Talvono.Grpc.Execution;

namespace Talvono.Grpc.Dynamic;

public static class DynamicTypes
{
    /// <summary>
    /// The class that holds what a call of method gives: ResponseOf its response type, or with
    /// responseStream ResponseStreamOf it. An error for a method that is no gRPC call, and for
    /// responseStream on a method without a response stream.
    /// </summary>
    public static FSharpResult<Type, Exception> emitResponseClassForMethod(MethodInfo method, bool responseStream)
    {
        var kind = GrpcMethod.tryGetMethodType(method);
        if (kind is null)
            return FSharpResult<Type, Exception>.NewError(new ArgumentException($"{method.Name} is not a gRPC call"));
        if (responseStream && kind is not (MethodType.ServerStreaming or MethodType.DuplexStreaming))
            return FSharpResult<Type, Exception>.NewError(new ArgumentException($"{method.Name} has no response stream"));

        var definition = responseStream ? typeof(ResponseStreamOf<>) : typeof(ResponseOf<>);
        return FSharpResult<Type, Exception>.NewOk(definition.MakeGenericType(GrpcMethod.responseType(method)));
    }

    /// <summary>
    /// An instance of the class above for a finished call: with its response (or, given responses,
    /// its response stream), headers, trailers and status.
    /// </summary>
    internal static CallOutcome create(MethodInfo method, CallResponse call, object? response, IList? responses)
    {
        var type = emitResponseClassForMethod(method, responses is not null).ResultValue;
        var outcome = (CallOutcome)Activator.CreateInstance(type)!;
        if (responses is null)
            type.GetProperty(nameof(ResponseOf<object>.Response))!.SetValue(outcome, response);
        else
            type.GetProperty(nameof(ResponseStreamOf<object>.ResponseStream))!.SetValue(outcome, responses);
        outcome.Headers = Entries(call.Headers);
        outcome.Trailers = Entries(call.Trailers);
        outcome.Status = call.Status?.StatusCode.ToString() ?? "";
        return outcome;
    }

    private static Dictionary<string, string> Entries(Metadata? metadata) =>
        (metadata ?? []).GroupBy(e => e.Key).ToDictionary(g => g.Key,
            g => string.Join(",", g.Select(e => e.IsBinary ? Convert.ToBase64String(e.ValueBytes) : e.Value)));
}
