/*
 * Avalonia user control whose constructor loads its XAML layout via InitializeComponent.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class TimestampEditorView : UserControl
{
    public TimestampEditorView()
    {
        InitializeComponent();
    }
}
