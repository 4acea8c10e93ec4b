/*
 * Avalonia user control whose constructor loads its visual tree from markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class ClientStreamingFuncTestView : UserControl
{
    public ClientStreamingFuncTestView()
    {
        // Must run first; named child controls exist only after this call.
        InitializeComponent();
    }
}
