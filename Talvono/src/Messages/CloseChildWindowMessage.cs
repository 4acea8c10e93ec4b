/*
 * Message carrying one tab view model, fixed at construction.
 */
using Talvono.ViewModels.Tabs;

namespace Talvono.Messages;

public class CloseChildWindowMessage : MessageBase
{
	public CloseChildWindowMessage(ITabViewModel tab) {
		Content = tab;
	}

	public ITabViewModel Content { get; }
}
