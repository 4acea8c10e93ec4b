using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types;

/// <summary>
/// Display view for array types.
/// </summary>
public partial class ArrayNodeView : UserControl
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ArrayNodeView()
    {
        // Loads the markup, whose compiled bindings expect an ArrayTypeViewModel data context.
        InitializeComponent();
    }
}
