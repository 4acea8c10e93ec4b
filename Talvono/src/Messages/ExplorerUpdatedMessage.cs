/*
 * Message with no payload; only its type and inherited Id matter.
 */
namespace Talvono.Messages;

public class ExplorerUpdatedMessage : MessageBase
{
}
