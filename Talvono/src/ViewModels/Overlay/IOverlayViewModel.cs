namespace Talvono.ViewModels.Overlay;

/// <summary>
/// Content shown over the main window.
/// </summary>
public interface IOverlayViewModel
{
    string Title { get; }
}
