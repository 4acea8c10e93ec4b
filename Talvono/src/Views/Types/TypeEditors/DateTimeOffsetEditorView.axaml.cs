using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

/// <summary>
/// Interaction logic for DateTimeOffsetEditorView.xaml
/// </summary>
public partial class DateTimeOffsetEditorView : UserControl
{
    /// <summary>
    /// No key handling here; edits reach the DateTimeOffsetEditor only through the DateTimeText
    /// binding.
    /// </summary>
    public DateTimeOffsetEditorView()
    {
        InitializeComponent();
    }
}
