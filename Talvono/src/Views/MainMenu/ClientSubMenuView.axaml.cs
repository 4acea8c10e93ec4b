/*
 * Avalonia user control whose constructor builds its visual content from the paired XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.MainMenu
{
    public partial class ClientSubMenuView : UserControl
    {
        public ClientSubMenuView()
        {
            InitializeComponent();
        }
    }
}
