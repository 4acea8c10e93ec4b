/*
 * Code-behind for a chart user control: it builds itself from its XAML markup and hooks its Loaded
 * event.
 */
#nullable disable
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using LiveChartsCore.SkiaSharpView;
using SkiaSharp;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class LatencyVsTimeChartView : UserControl
{
    public LatencyVsTimeChartView()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    /// <summary>
    /// Runs when the control enters the visual tree; its body is empty.
    /// </summary>
    private void OnLoaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
    }
}
