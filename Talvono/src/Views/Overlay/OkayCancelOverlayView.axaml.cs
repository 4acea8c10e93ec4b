/*
 * Avalonia user control code-behind whose constructor builds its XAML-defined content.
 */
namespace Talvono.Views.Overlay;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

public partial class OkayCancelOverlayView : UserControl
{
    public OkayCancelOverlayView() => this.InitializeComponent();
}
