/*
 * Tab message with no members of its own; the base class holds the tab.
 */
using Talvono.ViewModels.Tabs;

namespace Talvono.Messages;

public class CloseTabMessage(ITabViewModel tab) : TabMessageBase(tab);
