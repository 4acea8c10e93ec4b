/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Talvono.Views.Overlay;

public partial class AddGrpcServiceOverlayView : UserControl
{
    public AddGrpcServiceOverlayView()
    {
        // Loads the markup layout; child controls exist only after this call.
        InitializeComponent();
    }
}
