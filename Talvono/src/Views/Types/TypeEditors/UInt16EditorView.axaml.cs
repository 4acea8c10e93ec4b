/*
 * Avalonia user control; InitializeComponent builds its visual tree from the paired markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class UInt16EditorView : UserControl
{
    public UInt16EditorView()
    {
        InitializeComponent();
    }
}
