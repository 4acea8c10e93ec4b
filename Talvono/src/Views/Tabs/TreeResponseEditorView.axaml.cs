/*
 * Code-behind for an Avalonia user control whose layout lives in XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class TreeResponseEditorView : UserControl
{
    public TreeResponseEditorView()
    {
        // Builds the child controls from that markup.
        InitializeComponent();
    }
}
