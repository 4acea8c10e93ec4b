/*
 * Avalonia user control code-behind whose layout and children come from its paired XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class ClientStreamingPerfTestView : UserControl
{
    public ClientStreamingPerfTestView()
    {
        // Builds the XAML-defined content; anything touching child controls must run after this.
        InitializeComponent();
    }
}
