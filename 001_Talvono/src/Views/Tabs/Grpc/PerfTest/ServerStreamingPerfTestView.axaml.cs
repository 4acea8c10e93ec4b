using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc.PerfTest;

public class ServerStreamingPerfTestView : UserControl
{
    public ServerStreamingPerfTestView()
    {

        InitializeComponent();
    }
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
      if (!loadXaml)
        return;
        AvaloniaXamlLoader.Load(this);
    }
}
