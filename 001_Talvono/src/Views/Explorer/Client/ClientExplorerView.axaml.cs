using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.VisualTree;
using Avalonia.Markup.Xaml;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs;

namespace Talvono.Views.Explorer.Client;

public class ClientExplorerView : UserControl
{
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated Code")]
    internal
        TreeDataGrid TreeDg;

    public ClientExplorerView()
    {
        InitializeComponent();
        
        TreeDg.DoubleTapped += OnDoubleTapped;
    }

    private void OnDoubleTapped(object? sender, TappedEventArgs e)
    {
        var row = (e.Source as Control)?.FindAncestorOfType<TreeDataGridRow>();
        if(row is null) return;
        
        var DataContext = (IExplorerItem)row.DataContext!;
        if(!DataContext.CanOpen) return;

        var viewModel = base.DataContext as ClientExplorerViewModel;
        var newTabViewModel = TabFactory.From(DataContext, viewModel!.Io);
        if (newTabViewModel == null) return;

        GlobalHub.publish(new OpenTabMessage(newTabViewModel!));
    }
    
    
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.2.0")]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated Code")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
        TreeDg = this.FindNameScope()?.Find<global::Avalonia.Controls.TreeDataGrid>("TreeDg"); 
    }
}
