/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class PerfTestDefaultView : UserControl
{
    public PerfTestDefaultView()
    {
        InitializeComponent();
    }
}
