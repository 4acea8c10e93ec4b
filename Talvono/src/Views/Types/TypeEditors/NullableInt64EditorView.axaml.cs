/*
 * Avalonia user control whose content and layout come entirely from its paired markup file.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableInt64EditorView : UserControl
{
    public NullableInt64EditorView()
    {
        // Loads the markup-defined child controls into this instance.
        InitializeComponent();
    }
}
