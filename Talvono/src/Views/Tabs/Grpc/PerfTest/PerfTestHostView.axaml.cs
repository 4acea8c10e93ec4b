using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Tabs.Grpc.PerfTest;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class PerfTestHostView : UserControl
{
    public PerfTestHostView()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    /// <summary>
    /// The test is read from its file when first shown.
    /// </summary>
    private void OnLoaded(object? sender, RoutedEventArgs e)
    {
        (DataContext as PerfTestHostViewModel)?.Init();
    }
}
