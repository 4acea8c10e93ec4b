/*
 * Code-behind for a user control; its constructor loads the layout from paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.MainMenu;

public partial class TestSetSubMenuView : UserControl
{
    public TestSetSubMenuView()
    {
        InitializeComponent();
    }
}
