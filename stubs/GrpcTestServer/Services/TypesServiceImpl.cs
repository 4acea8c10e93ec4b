// Stand-in gRPC server (stubs/GrpcTestServer), its TypesService: Roundtrip replies with its request as it came.
using Grpc.Core;

namespace Talvono.Stubs.GrpcTest;

internal sealed class TypesServiceImpl : TypesService.TypesServiceBase
{
    public override async Task<AllTypes> Roundtrip(AllTypes request, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "roundtrip");
        return request;
    }
}
