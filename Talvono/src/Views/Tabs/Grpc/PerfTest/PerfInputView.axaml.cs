/*
 * Avalonia user control code-behind that only loads the layout from its matching XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public partial class PerfInputView : UserControl
{
    public PerfInputView()
    {
        InitializeComponent();
    }
}
