/*
 * Avalonia user control whose constructor only loads its XAML-declared layout, adding no
 * behaviour.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class TestSetTabView : UserControl
{
    public TestSetTabView()
    {
        InitializeComponent();
    }
}
