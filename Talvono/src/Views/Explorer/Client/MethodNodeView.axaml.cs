/*
 * Avalonia user control whose constructor only builds the layout from its XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.Client;

public partial class MethodNodeView : UserControl
{
    public MethodNodeView()
    {
        // Named child controls from the markup exist only after this call.
        InitializeComponent();
    }
}
