using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Talvono.Features;
using Talvono.ViewModels;

namespace Talvono.Views;

public partial class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Only the classic desktop lifetime gets a main window here. Other lifetimes start with
        // none.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // Core start-up and the chart theme come before any view model is made.
            new StartupFeature().Init();

            var vm = new MainWindowViewModel();
            desktop.MainWindow = new MainWindow { DataContext = vm };
            // Runs on every Closing event of the main window, with the same view model.
            desktop.MainWindow.Closing += (_, _) => new ShutdownFeature(vm).Run();
        }

        base.OnFrameworkInitializationCompleted();
    }
}
