/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.TestSet;

public partial class GrpcTestSetHostView : UserControl
{
    public GrpcTestSetHostView()
    {
        InitializeComponent();
    }
}
