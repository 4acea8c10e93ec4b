/*
 * Avalonia user control whose construction only calls InitializeComponent to build its
 * markup-defined visual tree.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class CancellationTokenEditorView : UserControl
{
    public CancellationTokenEditorView()
    {
        InitializeComponent();
    }
}
