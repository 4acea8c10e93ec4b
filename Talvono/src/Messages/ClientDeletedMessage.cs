/*
 * Message carrying one ClientGroup, taken from the primary constructor parameter.
 */
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Messages;

public class ClientDeletedMessage(ClientGroup client) : MessageBase
{
	public ClientGroup Client { get; } = client;
}
