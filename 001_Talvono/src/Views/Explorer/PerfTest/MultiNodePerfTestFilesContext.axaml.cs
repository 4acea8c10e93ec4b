using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.ViewModels.Explorer;
using Avalonia.ReactiveUI;

namespace Talvono.Views.Explorer.PerfTest;

public class MultiNodePerfTestFilesContext : UserControl
{
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    internal Button btnDelete;

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }

        btnDelete = this.FindNameScope()?.Find<global::Avalonia.Controls.Button>("btnDelete");
    }

    public MultiNodePerfTestFilesContext()
    {
        InitializeComponent();

    }

    private void CancelButtonClick(object sender, RoutedEventArgs e)
    {
        btnDelete.Flyout?.Hide();
    }

    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
        ((MultiNodeFile)DataContext).DeleteCommand.Execute(Unit.Default);
        btnDelete.Flyout?.Hide();
    }
}
