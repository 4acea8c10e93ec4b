/*
 * Avalonia user control code-behind whose constructor just builds the UI from its XAML markup.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;

namespace Talvono.Views.Types
{
    public partial class ResponseStreamNodeView : UserControl
    {
        public ResponseStreamNodeView()
        {
                InitializeComponent();
        }
    }
}
