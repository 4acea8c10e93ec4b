/*
 * Avalonia user control with no logic beyond loading its paired markup layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class BoolEditorView : UserControl
{
    public BoolEditorView()
    {
        InitializeComponent();
    }
}
