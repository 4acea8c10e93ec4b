/*
 * Avalonia user control code-behind; its constructor only builds the layout declared in markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class ResponseNodeEditView : UserControl
{
    public ResponseNodeEditView()
    {
        InitializeComponent();
    }
}
