/*
 * Avalonia user control whose constructor only loads the layout declared in its markup.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Overlay;

public partial class AddNewProjectOverlayView : UserControl
{
	public AddNewProjectOverlayView()
	{
		// Builds the XAML-defined content; skipping it leaves the control empty.
		this.InitializeComponent();
	}
}
