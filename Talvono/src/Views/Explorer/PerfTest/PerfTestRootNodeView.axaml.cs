/*
 * Avalonia user control code-behind; constructing it builds the layout declared in the matching
 * XAML file.
 */
namespace Talvono.Views.Explorer.PerfTest;
using Avalonia.Controls;

public partial class PerfTestRootNodeView : UserControl
{
    public PerfTestRootNodeView()
    {
        this.InitializeComponent();
    }
}
