using Avalonia.Controls;

namespace Talvono.Views.Types;

/// <summary>
/// XAML behavior for view component to display DictionaryNodes
/// </summary>
public partial class DictionaryNodeView : UserControl
{
    public DictionaryNodeView()
    {
        // Loads the markup; its text bindings only display values from the bound node.
        InitializeComponent();
    }
}
