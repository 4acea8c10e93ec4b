// The gRPC service the app is tried against, standing in for a user's own server.
// Two services (talvono.test.EchoService, talvono.test.TypesService; protos in Protos/) with server
// reflection, plain HTTP/2 without TLS on 127.0.0.1.
// Start: dotnet run --project stubs/GrpcTestServer -- [port]   (default 5000; 0 takes a free port)

namespace Talvono.Stubs.GrpcTest;

internal static class Program
{
    public static void Main(string[] args)
    {
        using var server = TestServer.Start(args.Length > 0 ? int.Parse(args[0]) : 5000);
        Console.WriteLine($"Listening on {server.Url}");
        server.WaitForShutdown();
    }
}
