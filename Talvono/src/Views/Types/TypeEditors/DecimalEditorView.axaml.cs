using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

/// <summary>
/// Interaction logic for DecimalEditorView.xaml
/// </summary>
public partial class DecimalEditorView : UserControl
{
    /// <summary>
    /// EditValue binds two-way to the 80-wide Number control, so edits write back without any key
    /// handling.
    /// </summary>
    public DecimalEditorView()
    {
        InitializeComponent();
    }
}
