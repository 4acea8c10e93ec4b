/*
 * Avalonia user control whose constructor loads the performance-test parameters layout from its
 * XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class PerfParametersView : UserControl
{
    public PerfParametersView()
    {
        this.InitializeComponent();
    }
}
