/*
 * Avalonia user control whose layout is loaded from its paired XAML when constructed.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableFloat32EditorView : UserControl
{
    public NullableFloat32EditorView()
    {
        InitializeComponent(true);
    }
}
