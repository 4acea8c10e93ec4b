/*
 * Avalonia user control that builds its visual tree from the paired AXAML markup when constructed.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class ExceptionNodeView : UserControl
{
    public ExceptionNodeView()
    {
        InitializeComponent();
    }
}
