/*
 * Avalonia user control whose constructor only loads the layout declared in its paired XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class PerfChartsView : UserControl
{
    public PerfChartsView()
    {
        InitializeComponent();
    }
}
