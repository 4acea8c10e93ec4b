/*
 * Avalonia user control whose constructor builds its controls from the matching XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc;

public partial class DuplexStreamingView : UserControl
{
    public DuplexStreamingView()
    {
        InitializeComponent();     
    }
}
