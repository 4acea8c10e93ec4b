/*
 * Message with no payload; only its type and inherited Id carry meaning.
 */
using Talvono.ViewModels.Tabs;

namespace Talvono.Messages;

public class CloseAllTabsMessage : MessageBase
{
}
