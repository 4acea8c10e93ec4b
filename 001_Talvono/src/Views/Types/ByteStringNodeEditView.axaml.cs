using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Types;

namespace Talvono.Views.Types;

public class ByteStringNodeEditView : UserControl
{
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    internal StackPanel MainBorder;


    public ByteStringNodeEditView()
    {
        InitializeComponent();
    }

    private void OnKeyDownBase64TextBox(object? sender, KeyEventArgs e)
    {
        var node = (ByteStringNode)DataContext!;
        if (e.Key == Key.Enter)
        {
            node.CreateFromBase64String();
        }
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }

        MainBorder = this.FindControl<StackPanel>("MainBorder");
    }
}
