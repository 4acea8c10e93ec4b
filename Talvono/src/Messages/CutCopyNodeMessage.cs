/*
 * Message describing an explorer cut or copy: source paths, optional nodes and a file flag. The
 * cut flag defaults to false when omitted. Private setters fix every value at construction.
 */
using Talvono.ViewModels.Explorer;

namespace Talvono.Messages;

public class CutCopyNodeMessage : MessageBase
{
	public CutCopyNodeMessage(string[] pathsToCopy, NodeBase[]? nodes, bool isFile, bool isCutOperation = false) {
		Nodes = nodes;
		IsFile = isFile;
		PathsToCopy = pathsToCopy;
		IsCut = isCutOperation;
	}

	public NodeBase[]? Nodes { get; private set; }

	public bool IsFile { get; private set; }

	public string[] PathsToCopy { get; private set; }

	public bool IsCut { get; private set; }
}
