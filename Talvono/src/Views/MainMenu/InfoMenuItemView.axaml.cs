/*
 * Avalonia user control whose code-behind only loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;


namespace Talvono.Views.MainMenu;

public partial class InfoMenuItemView : UserControl
{
    public InfoMenuItemView()
    {
        // Builds the child controls from the XAML; without it the control renders empty.
        InitializeComponent();
    }
}
