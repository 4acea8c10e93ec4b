/*
 * Code-behind for a submenu user control whose constructor just loads its XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.MainMenu;

public partial class PerfTestSubMenuView : UserControl
{
    public PerfTestSubMenuView()
    {
        InitializeComponent();
    }
}
