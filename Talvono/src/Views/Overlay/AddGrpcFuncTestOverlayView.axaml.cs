/*
 * Avalonia user control code-behind that only loads its paired XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Overlay;

public partial class AddGrpcFuncTestOverlayView : UserControl
{
    /// <summary>
    /// InitializeComponent must run first so the XAML-declared controls exist.
    /// </summary>
    public AddGrpcFuncTestOverlayView() => InitializeComponent();
}
