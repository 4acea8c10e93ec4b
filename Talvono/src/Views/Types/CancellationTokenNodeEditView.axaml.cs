/*
 * Avalonia user control code-behind; its constructor only loads the XAML-defined layout.
 */
using Avalonia;
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class CancellationTokenNodeEditView : UserControl
{
    public CancellationTokenNodeEditView()
    {
        InitializeComponent();
    }
}
