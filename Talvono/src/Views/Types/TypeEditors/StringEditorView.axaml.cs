using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class StringEditorView : UserControl
{
    public StringEditorView()
    {
        // Loads the markup, whose compiled bindings expect a StringEditor data context.
        InitializeComponent();
    }
}
