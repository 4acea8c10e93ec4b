/*
 * Avalonia user control code-behind whose constructor only loads the XAML-defined layout.
 */
using Avalonia;
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class ByteStringNodeView : UserControl
{
    public ByteStringNodeView()
    {
        InitializeComponent();
    }
}
