/*
 * Message pairing a full path with a ClientGroup, both fixed at construction and read-only
 * afterwards.
 */
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Messages;

public class ShowPerfTestMessage : MessageBase
{
	public ShowPerfTestMessage(string fullpath, ClientGroup client) {
		FullPath = fullpath;
		Client = client;
	}

	public string FullPath { get; }

	public ClientGroup Client { get; }
}
