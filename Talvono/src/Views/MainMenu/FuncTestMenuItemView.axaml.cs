/*
 * Avalonia user control with no logic of its own; its constructor just loads the paired XAML
 * layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.MainMenu
{
    public partial class FuncTestMenuItemView : UserControl
    {
        public FuncTestMenuItemView()
        {
            InitializeComponent();
        }
    }
}
