/*
 * Reads service names and serialized file descriptors from a gRPC server over a single server
 * reflection stream per public call. Ask opens a channel to the URL's authority and a duplex
 * reflection call, runs the given function on it, then completes the request stream. Send writes
 * one request and reads one response, so answers stay paired with their requests in order. files
 * asks for the file of each service, then keeps asking by file name for any import not yet
 * collected.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Grpc.Core;
using Grpc.Net.Client;
using Grpc.Reflection.V1Alpha;

namespace Talvono.Grpc;

/// <summary>
/// Services and file descriptors read from a server through server reflection (v1alpha).
/// </summary>
internal static class ReflectionFiles
{
    /// <summary>
    /// One deadline covers the whole stream, so every request of a files call shares these 30
    /// seconds.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

    /// <summary>
    /// The full names of the services, without the reflection service itself.
    /// </summary>
    internal static Task<string[]> services(string url) => Ask(url, Services);

    /// <summary>
    /// The serialized FileDescriptorProtos of every service and of everything they import.
    /// </summary>
    internal static Task<ByteString[]> files(string url) => Ask(url, async call =>
    {
        var files = new Dictionary<string, ByteString>();
        // A single response can carry several descriptors, the service's own file and possibly
        // some of its imports.
        foreach (var service in await Services(call))
            Add(files, await Send(call, new ServerReflectionRequest { FileContainingSymbol = service }));

        // Servers may leave out dependencies: ask for each missing one by name.
        while (files.Values.Select(FileDescriptorProto.Parser.ParseFrom)
                   .SelectMany(f => f.Dependency).FirstOrDefault(d => !files.ContainsKey(d)) is { } missing)
            Add(files, await Send(call, new ServerReflectionRequest { FileByFilename = missing }));
        return files.Values.ToArray();
    });

    /// <summary>
    /// The http(s) address of a URL: what a channel to it needs.
    /// </summary>
    internal static string address(string url) =>
        Uri.TryCreate(url.Trim(), UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https")
            ? uri.GetLeftPart(UriPartial.Authority)
            : throw new ArgumentException($"Not an http(s) URL: {url}");

    private static async Task<T> Ask<T>(
        string url, Func<AsyncDuplexStreamingCall<ServerReflectionRequest, ServerReflectionResponse>, Task<T>> use)
    {
        using var channel = GrpcChannel.ForAddress(address(url));
        var client = new ServerReflection.ServerReflectionClient(channel);
        using var call = client.ServerReflectionInfo(deadline: DateTime.UtcNow.Add(Timeout));
        var result = await use(call);
        // If use throws, this step is skipped, but the using declarations still dispose the call
        // and the channel.
        await call.RequestStream.CompleteAsync();
        return result;
    }

    private static async Task<string[]> Services(
        AsyncDuplexStreamingCall<ServerReflectionRequest, ServerReflectionResponse> call)
    {
        var response = await Send(call, new ServerReflectionRequest { ListServices = "" });
        // Dropping names under grpc.reflection. leaves out the reflection service itself, which
        // the server lists among its services.
        return response.ListServicesResponse.Service.Select(s => s.Name)
            .Where(n => !n.StartsWith("grpc.reflection."))
            .ToArray();
    }

    private static async Task<ServerReflectionResponse> Send(
        AsyncDuplexStreamingCall<ServerReflectionRequest, ServerReflectionResponse> call,
        ServerReflectionRequest request)
    {
        await call.RequestStream.WriteAsync(request);
        // A false result means the server ended the stream before answering this request.
        if (!await call.ResponseStream.MoveNext(CancellationToken.None))
            throw new InvalidOperationException("The server closed the reflection stream");
        var response = call.ResponseStream.Current;
        if (response.ErrorResponse is { } error)
            throw new InvalidOperationException($"Server reflection: {error.ErrorMessage} ({(StatusCode)error.ErrorCode})");
        return response;
    }

    private static void Add(Dictionary<string, ByteString> files, ServerReflectionResponse response)
    {
        // Descriptors are keyed by their declared file name, and TryAdd keeps the first copy when
        // a later response repeats a file.
        foreach (var bytes in response.FileDescriptorResponse.FileDescriptorProto)
            files.TryAdd(FileDescriptorProto.Parser.ParseFrom(bytes).Name, bytes);
    }
}
