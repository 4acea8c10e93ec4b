/*
 * Avalonia user control code-behind whose constructor loads its paired XAML layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc;

public partial class ClientStreamingReqView : UserControl
{
    public ClientStreamingReqView()
    {
        InitializeComponent();
    }
}
