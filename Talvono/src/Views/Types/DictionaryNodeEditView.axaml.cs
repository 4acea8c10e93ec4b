using Avalonia.Controls;

namespace Talvono.Views.Types;

/// <summary>
/// Xaml view for assignable DictionaryNodes
/// </summary>
public partial class DictionaryNodeEditView : UserControl
{
    public DictionaryNodeEditView()
    {
        // Loads the markup; its Count binding is two-way, so edits write back to the node.
        InitializeComponent();
    }
}
