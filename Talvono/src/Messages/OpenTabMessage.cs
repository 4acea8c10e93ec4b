/*
 * Tab message with no members of its own; TabMessageBase holds the tab.
 */
using Talvono.ViewModels.Tabs;

namespace Talvono.Messages;

public class OpenTabMessage(ITabViewModel tab) : TabMessageBase(tab);
