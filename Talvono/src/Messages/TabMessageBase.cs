/*
 * Base for tab messages; holds the tab that each subclass constructor passes in.
 */
using Talvono.ViewModels.Tabs;

namespace Talvono.Messages;

public abstract class TabMessageBase : MessageBase
{
	protected TabMessageBase(ITabViewModel tab) {
		Tab = tab;
	}

	public ITabViewModel Tab { get; }
}
