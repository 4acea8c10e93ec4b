/*
 * Avalonia control built from its XAML markup, with IL2026 trimming warnings suppressed.
 */
#pragma warning disable IL2026
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Overlay;

public partial class AddGrpcPerfTestOverlayView : UserControl
{
    public AddGrpcPerfTestOverlayView()
    {
        // Builds the child controls from the markup before anything uses them.
        InitializeComponent();
    }
}
