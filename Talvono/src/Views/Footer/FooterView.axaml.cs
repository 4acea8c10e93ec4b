/*
 * Code-behind for a user control; its constructor loads the layout from paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Footer;

public partial class FooterView : UserControl
{
    public FooterView()
    {
        InitializeComponent();
    }
}
