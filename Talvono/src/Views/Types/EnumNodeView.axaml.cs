/*
 * Avalonia user control whose constructor loads its paired AXAML layout before use.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class EnumNodeView : UserControl
{
    public EnumNodeView()
    {
        InitializeComponent();
    }
}
