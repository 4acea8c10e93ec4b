/*
 * Avalonia user control whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types.TypeEditors;

public partial class Float32EditorView : UserControl
{
    public Float32EditorView()
    {
        InitializeComponent();
    }
}
