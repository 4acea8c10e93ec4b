/*
 * Avalonia user control whose constructor loads its layout from the matching XAML markup file.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.MainMenu
{
    public partial class ConfigMenuItemView : UserControl
    {
        public ConfigMenuItemView()
        {
            InitializeComponent();
        }
    }
}
