/*
 * Avalonia user control with no logic beyond loading its markup.
 */
using Avalonia.Controls;
namespace Talvono.Views.Tabs.Grpc.TestSet;

public partial class TestSetSummaryResultsView : UserControl
{
    public TestSetSummaryResultsView()
    {
        // Builds the controls declared in the paired markup.
        InitializeComponent();
    }
}
