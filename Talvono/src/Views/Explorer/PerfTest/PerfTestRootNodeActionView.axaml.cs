/*
 * Code-behind for a control that only loads its layout defined in XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestRootNodeActionView : UserControl
{
    public PerfTestRootNodeActionView()
    {
        InitializeComponent();
    }
}
