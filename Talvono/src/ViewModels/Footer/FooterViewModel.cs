/*
 * Shows the latest compile or performance-test status in the status bar. Each compile message
 * becomes a progress, failure or success line, and each progress message replaces whatever was
 * shown before.
 */
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Talvono.Messages;

namespace Talvono.ViewModels.Footer;

/// <summary>
/// The status bar: the last compile or performance-test progress.
/// </summary>
public class FooterViewModel : ViewModelBase
{
    private string _message = "";

    public FooterViewModel()
    {
        // A compile that is no longer in progress and produced no client type counts as failed.
        SubscribeOnUiThread<ClientCompileMessage>(m =>
            Message = m.InProgress ? $"Compiling {m.ClientName}..."
                : m.ClientType is null ? $"Compiling {m.ClientName} failed, see the log"
                : $"Finished compiling {m.ClientName}");
        SubscribeOnUiThread<PerfTestProgressMessage>(m => Message = m.Message);
    }

    public IBrush Background { get; } = new ImmutableSolidColorBrush(Color.Parse("#FF2D3035"));

    public string Message
    {
        get => _message;
        private set => RaiseAndSetIfChanged(ref _message, value);
    }
}
