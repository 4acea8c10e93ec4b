/*
 * Code-behind for an Avalonia user control whose constructor just loads its XAML layout.
 */
using System.Runtime.CompilerServices;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia;
using Avalonia.Layout;
using Avalonia.Media;

namespace Talvono.Views.Overlay;

public partial class InvalidLicenseOverlayView : UserControl
{
    public InvalidLicenseOverlayView()
    {
        // Without this call, the control shows none of its markup-defined content.
        InitializeComponent();
    }
}
