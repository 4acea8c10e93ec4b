/*
 * Avalonia user control whose constructor only loads the layout defined in its paired XAML file.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types
{
    public partial class ListNodeView : UserControl
    {
        public ListNodeView()
        {
            InitializeComponent(true);
        }
    }
}
