/*
 * Avalonia code-behind for a user control; its constructor loads the layout defined in the paired
 * XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class SystemNodeView : UserControl
{
    public SystemNodeView()
    {
        this.InitializeComponent(true);
    }
}
