using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Overlay;
#nullable enable
public class OverlayHostView : UserControl
{
	[global::System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public void InitializeComponent(bool loadXaml = true)
	{
		if (loadXaml)
		{
			AvaloniaXamlLoader.Load(this);
		}
	}

	public OverlayHostView()
	{
		// Loads the paired XAML; without it the dimmed rows and dialog panel never appear.
		InitializeComponent();
	}
}
