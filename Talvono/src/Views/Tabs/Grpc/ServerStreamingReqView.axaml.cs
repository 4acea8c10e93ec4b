/*
 * Code-behind for the server-streaming request view; it only loads its XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc;

public partial class ServerStreamingReqView : UserControl
{
    public ServerStreamingReqView()
    {
        InitializeComponent();
    }
}
