/*
 * Avalonia user control whose constructor loads its paired XAML markup through
 * InitializeComponent.
 */
namespace Talvono.Views.Explorer.PerfTest;
using Avalonia.Controls;

public partial class PerfTestRootNodeContext : UserControl
{
    public PerfTestRootNodeContext()
    {
        this.InitializeComponent();
    }
}
