/*
 * Message carrying one explorer item, taken from the primary constructor parameter.
 */
using Talvono.ViewModels.Explorer;

namespace Talvono.Messages;

public class RemoveTreeItemMessage(IExplorerItem item) : MessageBase
{
	public IExplorerItem Item { get; } = item;
}
