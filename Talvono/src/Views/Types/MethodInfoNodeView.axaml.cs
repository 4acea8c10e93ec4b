/*
 * Code-behind for a user control that adds no logic; its XAML markup defines everything shown.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Styling;
using Talvono.Views.Controls;

namespace Talvono.Views.Types
{
	public partial class MethodInfoNodeView : UserControl
	{
		public MethodInfoNodeView()
		{
			// Passing loadXaml: true loads the markup here, so the content exists once
			// construction ends.
			this.InitializeComponent(loadXaml: true);
		}
	}
}
