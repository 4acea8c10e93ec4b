/*
 * Write sends one message on a duplex-streaming call; CompleteWrite first runs completeWrite, then
 * passes its returned response to getResponseHeader and returns that result.
 */
using Talvono.Grpc.Execution;

namespace Talvono.Features;

public class WriteDuplexStreamFeature
{
  public async Task<DuplexStreamingCallResponse> CompleteWrite(DuplexStreamingCallResponse response)
    {
        response  = await DuplexStreamingResponse.completeWrite(response); 
        return await DuplexStreamingResponse.getResponseHeader(response);
    }

    public async  Task Write(DuplexStreamingCallResponse response, object instance)
    {
        await DuplexStreamingResponse.write(response,instance); 
    }
}
