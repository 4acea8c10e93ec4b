using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using Talvono.Views;

[assembly: AvaloniaTestApplication(typeof(Talvono.Tests.Types.HeadlessApp))]

namespace Talvono.Tests.Types;

/// <summary>
/// The app, with its styles, on a headless platform for the tests that show views ([AvaloniaFact]).
/// </summary>
public static class HeadlessApp
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions())
            .UseReactiveUI();
}
