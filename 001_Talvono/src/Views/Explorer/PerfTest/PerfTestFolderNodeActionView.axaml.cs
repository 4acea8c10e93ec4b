using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Explorer.PerfTest;

//ReSharper disable once UnusedMember.Global
public class PerfTestFolderNodeActionView : UserControl
{
    public PerfTestFolderNodeActionView() => InitializeComponent();

    /// <summary>
    /// Passing false skips loading the XAML, leaving the control without content.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml) AvaloniaXamlLoader.Load(this);
    }
}
