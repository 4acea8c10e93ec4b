/*
 * Avalonia user control that only loads its XAML markup through InitializeComponent on
 * construction.
 */
using Avalonia.Controls;

namespace Talvono.Views.MainMenu;

public partial class TestSetMenuItemView : UserControl
{
    public TestSetMenuItemView()
    {
        InitializeComponent();
    }
}
