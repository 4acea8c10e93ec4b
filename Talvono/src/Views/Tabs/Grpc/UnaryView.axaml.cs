/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc;

public partial class UnaryView : UserControl
{
    public UnaryView()
    {
        InitializeComponent();
    }
}
