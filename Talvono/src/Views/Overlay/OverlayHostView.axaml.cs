/*
 * Avalonia user control whose constructor loads its paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Overlay;
#nullable enable
public partial class OverlayHostView : UserControl
{
	public OverlayHostView()
	{
		// Until this runs, the control has no content from its markup.
		InitializeComponent();
	}
}
