/*
 * Avalonia code-behind whose constructor just loads the control's layout from its paired markup
 * file.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class CancellationTokenNodeView : UserControl
{
    public CancellationTokenNodeView()
    {
        InitializeComponent();
    }
}
