/*
 * Avalonia user control whose constructor loads its paired XAML layout through
 * InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class ServerStreamingPerfTestView : UserControl
{
    public ServerStreamingPerfTestView()
    {

        InitializeComponent();
    }
}
