// Stand-in gRPC server (stubs/GrpcTestServer), its EchoService: echoes requests in every call kind.
using Grpc.Core;

namespace Talvono.Stubs.GrpcTest;

internal sealed class EchoServiceImpl : EchoService.EchoServiceBase
{
    public override async Task<EchoReply> Echo(EchoRequest request, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "unary");
        await CallBehaviour.ApplyAsync(context, request.FailCode, request.DelayMs, request.ErrorRate);
        return new EchoReply { Text = request.Text, Number = request.Number };
    }

    public override async Task ServerStream(StreamRequest request, IServerStreamWriter<EchoReply> responseStream, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "server-streaming");
        await CallBehaviour.ApplyAsync(context, 0, request.DelayMs);
        for (var i = 0; request.Count == 0 || i < request.Count; i++)
        {
            if (request.FailCode != 0 && i == request.FailAfter)
                break;
            if (request.IntervalMs > 0)
                await Task.Delay(request.IntervalMs, context.CancellationToken);
            await responseStream.WriteAsync(new EchoReply { Text = request.Text, Number = i, Index = i }, context.CancellationToken);
        }
        await CallBehaviour.ApplyAsync(context, request.FailCode);
    }

    public override async Task<AggregateReply> ClientStream(IAsyncStreamReader<EchoRequest> requestStream, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "client-streaming");
        var reply = new AggregateReply();
        var texts = new List<string>();
        await foreach (var request in requestStream.ReadAllAsync(context.CancellationToken))
        {
            await CallBehaviour.ApplyAsync(context, request.FailCode, request.DelayMs, request.ErrorRate);
            reply.Count++;
            reply.Sum += request.Number;
            texts.Add(request.Text);
        }
        reply.Text = string.Join(",", texts);
        return reply;
    }

    public override async Task Duplex(IAsyncStreamReader<EchoRequest> requestStream, IServerStreamWriter<EchoReply> responseStream, ServerCallContext context)
    {
        await CallBehaviour.BeginAsync(context, "duplex");
        var index = 0;
        await foreach (var request in requestStream.ReadAllAsync(context.CancellationToken))
        {
            await CallBehaviour.ApplyAsync(context, request.FailCode, request.DelayMs, request.ErrorRate);
            await responseStream.WriteAsync(new EchoReply { Text = request.Text, Number = request.Number, Index = index++ }, context.CancellationToken);
        }
    }
}
