/*
 * Avalonia user control with no logic of its own; the constructor only loads its XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class PerfMetricsView : UserControl
{
    public PerfMetricsView()
    {
        InitializeComponent();
    }
}
