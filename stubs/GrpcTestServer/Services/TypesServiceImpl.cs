using Google.Protobuf.WellKnownTypes;
using Grpc.Core;

namespace Talvono.Stubs.GrpcTest;

internal sealed class TypesServiceImpl : TypesService.TypesServiceBase
{
    public override async Task<AllTypes> Roundtrip(AllTypes request, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "roundtrip");
        return request;
    }

    public override async Task<PingReply> Ping(Empty request, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "ping");
        return new PingReply { Message = "pong" };
    }
}
