/*
 * Avalonia user control whose constructor only loads its paired XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.PerfTest;

public partial class PerfTestFileNodeActionView : UserControl
{
    public PerfTestFileNodeActionView()
    {
        InitializeComponent();
    }
}
