/*
 * Avalonia user control whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableBoolEditorView : UserControl
{
    public NullableBoolEditorView()
    {
        InitializeComponent();
    }
}
