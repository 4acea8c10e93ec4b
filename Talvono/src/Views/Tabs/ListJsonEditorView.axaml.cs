/*
 * Avalonia user control; construction just loads the layout defined in markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class ListJsonEditorView : UserControl
{
    public ListJsonEditorView()
    {
        InitializeComponent();
    }
}
