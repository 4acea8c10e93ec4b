/*
 * Avalonia user control code-behind; its constructor only loads the layout declared in markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class ResponseNodeView : UserControl
{
    public ResponseNodeView()
    {
        InitializeComponent();
    }
}
