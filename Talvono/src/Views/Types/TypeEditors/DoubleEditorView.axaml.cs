using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

/// <summary>
/// Interaction logic for DoubleEditorView.xaml
/// </summary>
public partial class DoubleEditorView : UserControl
{
    /// <summary>
    /// Same layout as DecimalEditorView; EditValue binds two-way, so edits write back without key
    /// handling.
    /// </summary>
    public DoubleEditorView()
    {
        InitializeComponent();
    }
}
