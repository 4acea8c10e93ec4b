/*
 * Avalonia user control; the constructor just loads the matching XAML through InitializeComponent.
 */
using Avalonia.Controls;

namespace Talvono.Views.MainMenu;

public partial class ServerMenuItemView : UserControl
{
    public ServerMenuItemView()
    {
        InitializeComponent();
    }
}
