using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Talvono.ViewModels;

namespace Talvono.Views.Types;

public class NumberNodeEditView : UserControl
{
    public NumberNodeEditView()
    {
        InitializeComponent();
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
        panel = this.FindNameScope()?.Find<StackPanel>("panel");
        TitleTextBlock = this.FindNameScope()?.Find<TextBlock>("TitleTextBlock");
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    internal StackPanel panel;

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    internal TextBlock TitleTextBlock;
}
