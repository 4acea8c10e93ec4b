/*
 * Avalonia user control whose constructor loads its markup layout and nothing else.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class ListTreeEditorView : UserControl
{
    public ListTreeEditorView()
    {
        InitializeComponent();
    }
}
