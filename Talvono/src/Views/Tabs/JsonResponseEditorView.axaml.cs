/*
 * Avalonia user control whose constructor only loads its paired markup layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class JsonResponseEditorView : UserControl
{
    public JsonResponseEditorView()
    {
        InitializeComponent();
    }
}
