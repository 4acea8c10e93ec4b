/*
 * Code-behind for the server-streaming response view; it only loads its XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc;

public partial class ServerStreamingRespView : UserControl
{
    public ServerStreamingRespView()
    {
        InitializeComponent();
    }
}
