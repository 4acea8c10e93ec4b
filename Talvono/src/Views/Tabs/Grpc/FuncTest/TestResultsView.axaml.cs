/*
 * Avalonia user control whose constructor builds its layout from the paired markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class TestResultsView : UserControl
{
    public TestResultsView()
    {
        InitializeComponent();
    }
}
