/*
 * Avalonia control code-behind whose constructor builds its UI from the paired markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class ActualVsExpectedResponseView : UserControl
{
    public ActualVsExpectedResponseView()
    {
        InitializeComponent();
    }
}
