/*
 * Avalonia user control code-behind; construction just builds the controls declared in its markup.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Talvono.Views.Tabs;

public partial class TreeRequestEditorView : UserControl
{
    public TreeRequestEditorView()
    {
        InitializeComponent();
    }
}
