/*
 * Message carrying a source node that an object initializer may still replace.
 */
using Talvono.ViewModels.Explorer;

namespace Talvono.Messages;

public class PasteNodeMessage(NodeBase source) : MessageBase
{
	public NodeBase Source { get; init; } = source;
}
