/*
 * Avalonia user control with no logic beyond calling InitializeComponent in its constructor to
 * build its content.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Explorer.PerfTest;

//ReSharper disable once UnusedMember.Global
public partial class PerfTestFolderNodeActionView : UserControl
{
    public PerfTestFolderNodeActionView() => InitializeComponent();
}
