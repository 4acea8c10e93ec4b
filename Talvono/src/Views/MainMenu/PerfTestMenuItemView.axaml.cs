/*
 * Code-behind for a user control; the constructor only loads its XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.MainMenu;

public partial class PerfTestMenuItemView : UserControl
{
    public PerfTestMenuItemView()
    {
        InitializeComponent();
    }
}
