/*
 * Write sends one message on a client-streaming call; CompleteWrite first runs completeWrite, then
 * passes its returned response to getResponseHeader and returns that result.
 */
using Talvono.Grpc.Execution;

namespace Talvono.Features;

public class WriteClientStreamFeature
{
    public async Task<ClientStreamingCallResponse> CompleteWrite(ClientStreamingCallResponse response)
    {
        response  = await ClientStreamingResponse.completeWrite(response); 
        return await ClientStreamingResponse.getResponseHeader(response);
    }

    public async  Task Write(ClientStreamingCallResponse response, object instance)
    {
        await ClientStreamingResponse.write(response,instance); 
    }
}
