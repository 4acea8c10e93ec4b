/*
 * Factory methods for a new message hub and a request wrapping a message.
 */
namespace Talvono.Core.Infra.Actors.Hub;

public static class Hub
{
    public static IHub createHub() => new MessageHub();

    public static HubRequest createReq(IMsg msg) => new(msg);
}
