// Stand-in gRPC server (stubs/GrpcTestServer), started in-process on a port of 127.0.0.1, for the app's tests.
using System.Net;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace Talvono.Stubs.GrpcTest;

/// <summary>
/// The test server running: its URL, and Dispose to stop it.
/// </summary>
public sealed class TestServer : IDisposable, IAsyncDisposable
{
    private readonly WebApplication _app;

    private TestServer(WebApplication app)
    {
        _app = app;
        Url = app.Urls.First();
    }

    /// <summary>The bound address, e.g. http://127.0.0.1:5000.</summary>
    public string Url { get; }

    /// <summary>
    /// Starts the server on 127.0.0.1:port (0 takes a free port; Url tells which), HTTP/2 without TLS,
    /// and returns it running.
    /// </summary>
    public static TestServer Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(kestrel =>
        {
            kestrel.Listen(IPAddress.Loopback, port, listen => listen.Protocols = HttpProtocols.Http2);
            kestrel.Limits.Http2.MaxStreamsPerConnection = 10_000;
        });
        builder.Services.AddGrpc();
        builder.Services.AddGrpcReflection();
        var app = builder.Build();
        app.MapGrpcService<EchoServiceImpl>();
        app.MapGrpcService<TypesServiceImpl>();
        app.MapGrpcReflectionService();
        app.StartAsync().GetAwaiter().GetResult();
        return new TestServer(app);
    }

    public void WaitForShutdown() => _app.WaitForShutdown();

    public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();

    public async ValueTask DisposeAsync()
    {
        // Calls still open (an endless stream) are cut after a short grace.
        using var grace = new CancellationTokenSource(TimeSpan.FromSeconds(2));
        await _app.StopAsync(grace.Token);
        await _app.DisposeAsync();
    }
}
