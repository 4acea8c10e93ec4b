/*
 * Avalonia user control code-behind; its constructor only loads the paired XAML layout for
 * editing.
 */
using Avalonia.Markup.Xaml;
using Avalonia.Controls;

namespace Talvono.Views.Types
{
    public partial class ResponseStreamNodeEditView : UserControl
    {
        public ResponseStreamNodeEditView()
        {
                InitializeComponent();
        }
    }
}
