/*
 * Avalonia user control code-behind; constructing it builds the control's content from its paired
 * XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc;

public partial class ClientStreamingRespView : UserControl
{
    public ClientStreamingRespView()
    {
        InitializeComponent();
    }
}
