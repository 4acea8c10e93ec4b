/*
 * Message carrying one tab view model, fixed at construction.
 */
using Talvono.ViewModels.Tabs;

namespace Talvono.Messages;

public class OpenChildWindowMessage : MessageBase
{
	public OpenChildWindowMessage(ITabViewModel tab) {
		Content = tab;
	}

	public ITabViewModel Content { get; }
}
