/*
 * Avalonia user control whose constructor loads its markup-defined layout through
 * InitializeComponent.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class TimestampNodeView : UserControl
{
    public TimestampNodeView()
    {
        InitializeComponent();
    }
}
