/*
 * Avalonia code-behind for a user control whose constructor builds its layout from the matching
 * XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class SystemNodeEditView : UserControl
{
    public SystemNodeEditView()
    {
        this.InitializeComponent(true);
    }
}
