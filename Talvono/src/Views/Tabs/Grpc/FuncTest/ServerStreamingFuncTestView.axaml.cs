/*
 * Avalonia code-behind whose constructor builds this user control from its paired XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class ServerStreamingFuncTestView : UserControl
{
    public ServerStreamingFuncTestView() => InitializeComponent();
}
