/*
 * Checks that client code generation and service discovery report failures as error results
 * instead of throwing. The two cases are a proto whose rpc uses an undefined message type, and a
 * reflection URL on loopback port 1. Each test instance creates its own temporary folder and
 * deletes it with its contents on dispose.
 */
using Talvono.Grpc;

namespace Talvono.Tests.Grpc;

public class ClientTests : IDisposable
{
    private readonly string _root = Path.Combine(Path.GetTempPath(), "talvono-tests-" + Guid.NewGuid().ToString("N"));

    public ClientTests() => Directory.CreateDirectory(_root);

    public void Dispose() => Directory.Delete(_root, true);

    [Fact]
    public async Task A_malformed_proto_gives_protocs_error()
    {
        var proto = Path.Combine(_root, "bad.proto");
        await File.WriteAllTextAsync(proto, "syntax = \"proto3\";\nservice Bad { rpc X (Missing) returns (Missing); }\n");

        var result = await ClientCode.generateFromProtos([proto], Path.Combine(_root, "out"));

        Assert.True(result.IsError);
        // The error message must name the proto file that failed.
        Assert.Contains("bad.proto", result.ErrorValue.Message);
    }

    [Fact]
    public async Task An_unreachable_reflection_url_gives_an_error()
    {
        var result = await ClientCode.discoverServices("http://127.0.0.1:1");

        Assert.True(result.IsError);
    }
}
