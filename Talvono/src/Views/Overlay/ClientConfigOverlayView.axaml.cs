/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Overlay;

public partial class ClientConfigOverlayView : UserControl
{
    public ClientConfigOverlayView()
    {
        InitializeComponent();
    }
}
