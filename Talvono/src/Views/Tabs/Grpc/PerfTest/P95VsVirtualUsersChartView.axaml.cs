/*
 * Code-behind for a chart user control whose constructor only loads the control's XAML markup.
 */
#nullable disable
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using LiveChartsCore.SkiaSharpView;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class P95VsVirtualUsersChartView : UserControl
{
    public P95VsVirtualUsersChartView()
    {
        InitializeComponent();
    }
}
