using Avalonia.Controls;

namespace Talvono.Views.Types;

/// <summary>
/// Edit view for array types.
/// </summary>
public partial class ArrayNodeEditView : UserControl
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ArrayNodeEditView()
    {
        // Loads the markup, whose compiled bindings expect an ArrayTypeEditViewModel data context.
        InitializeComponent();
    }
}
