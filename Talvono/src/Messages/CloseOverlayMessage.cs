/*
 * Message holding an overlay view model and its title, read once at construction, so later title
 * changes are not reflected.
 */
using Talvono.ViewModels.Overlay;

namespace Talvono.Messages;

public class CloseOverlayMessage : MessageBase
{
	public CloseOverlayMessage(IOverlayViewModel overlayContent) {
		OverlayContent = overlayContent;
		Title = overlayContent.Title;
	}

	public IOverlayViewModel OverlayContent { get; }

	public string Title { get; }
}
