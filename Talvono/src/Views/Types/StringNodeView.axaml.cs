/*
 * Avalonia user control that only loads its XAML-defined layout when constructed; it holds no
 * logic of its own.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class StringNodeView : UserControl
{
    public StringNodeView()
    {
        InitializeComponent();
    }
}
