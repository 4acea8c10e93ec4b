/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.Client;

public partial class MethodNodeContext : UserControl
{
    public MethodNodeContext()
    {
        InitializeComponent();
    }
}
