/*
 * Starts the Avalonia desktop app with App as its root, platform detection, the Inter font, trace
 * logging and ReactiveUI.
 */
using Avalonia;
using Avalonia.ReactiveUI;
using Talvono.Views;

namespace Talvono;

public static class Program
{
    [STAThread]
    public static void Main(string[] args)
        => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace()
            .UseReactiveUI();
}
