using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Explorer.PerfTest;

namespace Talvono.Views.Explorer.PerfTest;

public class MultiNodePerfTestFoldersContext : UserControl
{
    /// <summary>
    /// Found by name after InitializeComponent loads the XAML; otherwise null.
    /// </summary>
    internal Button? btnDelete;

    public MultiNodePerfTestFoldersContext()
    {
        InitializeComponent();
    }
    
    
    private void CancelButtonClick(object? sender, RoutedEventArgs e)
    {
        btnDelete!.Flyout?.Hide();
    }

    private void DeleteButtonClick(object? sender, RoutedEventArgs e)
    {
        ((MultiNodePerfTestFolders)DataContext!).DeleteCommand.Execute(System.Reactive.Unit.Default);
        // Both confirmation buttons sit inside btnDelete's flyout, so hiding it closes the pop-up.
        btnDelete!.Flyout?.Hide();
    }
   public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
        
        this.btnDelete = this.FindNameScope()?.Find<global::Avalonia.Controls.Button>("btnDelete");
    }
}
