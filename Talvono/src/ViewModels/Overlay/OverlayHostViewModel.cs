/*
 * Holds the one overlay shown over the main window; each open message replaces it, and a close
 * message for it clears it.
 */
using Talvono.Messages;

namespace Talvono.ViewModels.Overlay;

/// <summary>
/// Shows the overlay of the last OpenOverlayMessage until a CloseOverlayMessage for it.
/// </summary>
public class OverlayHostViewModel : ViewModelBase
{
    private IOverlayViewModel? _overlay;

    public OverlayHostViewModel()
    {
        SubscribeOnUiThread<OpenOverlayMessage>(m => Overlay = m.OverlayContent);
        SubscribeOnUiThread<CloseOverlayMessage>(m =>
        {
            // This compares references, so a close from an overlay already replaced leaves the
            // newer one shown.
            if (Overlay == m.OverlayContent)
            {
                Overlay = null;
            }
        });
    }

    public IOverlayViewModel? Overlay
    {
        get => _overlay;
        private set
        {
            RaiseAndSetIfChanged(ref _overlay, value);
            this.RaisePropertyChanged(nameof(CanShowOverlay));
        }
    }

    public bool CanShowOverlay => Overlay != null;
}
