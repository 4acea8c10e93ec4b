/*
 * Avalonia user control that does nothing beyond loading its companion XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableDateTimeEditorView : UserControl
{
    public NullableDateTimeEditorView()
    {
        InitializeComponent();
    }
}
