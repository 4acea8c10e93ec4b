/*
 * Avalonia user control; its constructor only builds the markup-defined visual tree.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class MethodTabView : UserControl
{
    public MethodTabView()
    {
        InitializeComponent();
    }
}
