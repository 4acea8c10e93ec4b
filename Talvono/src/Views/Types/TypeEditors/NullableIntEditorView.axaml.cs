/*
 * Avalonia user control whose constructor only loads its paired markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableIntEditorView : UserControl
{
    public NullableIntEditorView()
    {
        InitializeComponent();
    }
}
