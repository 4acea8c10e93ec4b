using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using Grpc.Core;
using Grpc.Net.Client;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Grpc.Execution;

/// <summary>
/// Starts calls on compiled clients and reads the call objects they return (AsyncUnaryCall,
/// AsyncServerStreamingCall, AsyncClientStreamingCall, AsyncDuplexStreamingCall) by reflection.
/// </summary>
internal static class CallObject
{
    private static readonly ConcurrentDictionary<string, GrpcChannel> Channels = new();

    /// <summary>
    /// Calls method on a client of the config's server; methodParams are the arguments of the
    /// ServiceClient.findMethods overload. A deadline that is not UTC is taken as local time: the
    /// channel refuses any other kind.
    /// </summary>
    internal static (object call, long started) start(ClientConfig config, MethodInfo method, object[] methodParams)
    {
        methodParams = methodParams.Select(p =>
            p is DateTime { Kind: not DateTimeKind.Utc } d && d != DateTime.MaxValue && d != DateTime.MinValue
                ? d.ToUniversalTime()
                : p).ToArray();
        var channel = Channels.GetOrAdd(config.Url, url => GrpcChannel.ForAddress(url));
        var client = Activator.CreateInstance(method.DeclaringType!, channel);
        var started = Stopwatch.GetTimestamp();
        return (invoke(method, client, methodParams)!, started);
    }

    internal static object? invoke(MethodInfo method, object? target, params object?[] args) =>
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

    /// <summary>
    /// Awaits the response of a unary or client-streaming call.
    /// </summary>
    internal static async Task<object?> response(object call)
    {
        var task = (Task)Get(call, "ResponseAsync")!;
        await task;
        return task.GetType().GetProperty("Result")!.GetValue(task);
    }

    internal static Task write(object call, object request)
    {
        var requestType = call.GetType().GetGenericArguments()[0];
        var writeAsync = typeof(IAsyncStreamWriter<>).MakeGenericType(requestType).GetMethod("WriteAsync", [requestType])!;
        return (Task)invoke(writeAsync, Get(call, "RequestStream"), request)!;
    }

    internal static Task complete(object call)
    {
        var stream = call.GetType().GetProperty("RequestStream")!;
        return (Task)invoke(stream.PropertyType.GetMethod("CompleteAsync")!, stream.GetValue(call))!;
    }

    /// <summary>
    /// r with the response headers; empty ones when the call ended without any.
    /// </summary>
    internal static async Task<T> withHeaders<T>(T r, object call) where T : CallResponse
    {
        Metadata headers;
        try
        {
            headers = await (Task<Metadata>)Get(call, "ResponseHeadersAsync")!;
        }
        catch (RpcException)
        {
            headers = new Metadata();
        }

        return r with { Headers = headers };
    }

    /// <summary>
    /// r with the status, trailers and elapsed time once the call has ended; r as it is before.
    /// </summary>
    internal static T withEnd<T>(T r, object call) where T : CallResponse
    {
        Status status;
        try
        {
            status = (Status)Invoke(call, "GetStatus")!;
        }
        catch (InvalidOperationException)
        {
            return r;
        }

        Metadata trailers;
        try
        {
            trailers = (Metadata)Invoke(call, "GetTrailers")!;
        }
        catch (InvalidOperationException)
        {
            trailers = new Metadata();
        }

        return r with { Status = status, Trailers = trailers, Elapsed = Stopwatch.GetElapsedTime(r.Started) };
    }

    internal static T withError<T>(T r, RpcException e) where T : CallResponse =>
        r with { Error = e, Status = e.Status, Trailers = e.Trailers, Elapsed = Stopwatch.GetElapsedTime(r.Started) };

    private static object? Get(object call, string property) => call.GetType().GetProperty(property)!.GetValue(call);

    private static object? Invoke(object call, string method) => invoke(call.GetType().GetMethod(method)!, call);
}
