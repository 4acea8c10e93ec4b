/*
 * Avalonia user control whose content is defined in companion XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc;

public partial class ClientStreamingView : UserControl
{
    public ClientStreamingView()
    {
        // Builds the controls declared in the XAML before the view is used.
        InitializeComponent();
    }
}
