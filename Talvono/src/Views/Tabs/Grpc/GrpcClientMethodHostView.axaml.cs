/*
 * Code-behind that waits for the control to load, then calls Init on its
 * GrpcClientMethodHostViewModel data context.
 */
using Avalonia.Controls;
using Talvono.ViewModels.Tabs.Grpc;

namespace Talvono.Views.Tabs.Grpc;

public partial class GrpcClientMethodHostView : UserControl
{
    public GrpcClientMethodHostView()
    {
        InitializeComponent();

        Loaded += OnLoaded;
    }

    /// <summary>
    /// Init is called from Loaded, once the DataContext has been assigned.
    /// </summary>
    private void OnLoaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        (DataContext as GrpcClientMethodHostViewModel)!.Init();
    }
}
