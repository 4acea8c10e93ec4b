/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs;

public partial class PerfTestTabView : UserControl
{
    public PerfTestTabView()
    {
        InitializeComponent();
    }
}
