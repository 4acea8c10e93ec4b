/*
 * Avalonia user control; its constructor only loads the XAML-defined layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class UIntEditorView : UserControl
{
    public UIntEditorView()
    {
        InitializeComponent();
    }
}
