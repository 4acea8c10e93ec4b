/*
 * Avalonia user control whose constructor builds its layout from the paired markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class UInt64EditorView : UserControl
{
    public UInt64EditorView()
    {
        InitializeComponent();
    }
}
