/*
 * Avalonia control code-behind whose only job is loading its XAML layout when constructed.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class UnaryPerfTestView : UserControl
{
    public UnaryPerfTestView()
    {
        InitializeComponent();
    }
}
