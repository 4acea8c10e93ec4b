/*
 * Code-behind for a user control whose layout and bindings come entirely from its XAML markup.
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
	public partial class MetadataNodeView : UserControl
	{
		public MetadataNodeView()
		{
			// With loadXaml set to true, the markup is loaded when the control is constructed.
			this.InitializeComponent(loadXaml: true);
		}
	}
}
