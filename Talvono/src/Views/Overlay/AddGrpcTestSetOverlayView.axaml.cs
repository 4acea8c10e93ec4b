/*
 * Avalonia user control whose code only loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Platform.Storage;
using Avalonia.Styling;
using ReactiveUI;
using Talvono.ViewModels.Overlay;
namespace Talvono.Views.Overlay;

public partial class AddGrpcTestSetOverlayView : UserControl
{
    /// <summary>
    /// Without InitializeComponent the control's XAML content is never loaded or shown.
    /// </summary>
    public AddGrpcTestSetOverlayView() => InitializeComponent();
}
