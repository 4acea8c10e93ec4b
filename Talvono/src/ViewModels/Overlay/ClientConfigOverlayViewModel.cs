/*
 * Edits the server URL of one client and saves it to that client's config file. On success it
 * publishes MsgClientUpdated, and call view models holding a client with the same path take the
 * new one; then the overlay closes.
 */
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.MessageProject;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;

namespace Talvono.ViewModels.Overlay;

/// <summary>
/// Edits a client's config: the server it calls.
/// </summary>
public class ClientConfigOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    private readonly ClientGroup _client;
    private string _url;
    private string _errorMessage = "";

    public ClientConfigOverlayViewModel(ClientGroup client)
    {
        _client = client;
        // A client without a config starts with an empty URL.
        _url = client.Config?.Value?.Url ?? "";
        SaveCommand = CreateCommand(Save);
        CancelCommand = CreateCommand(Close);
    }

    public string Title => $"Config of {_client.Name}";

    /// <summary>
    /// Address of the gRPC server.
    /// </summary>
    public string Url
    {
        get => _url;
        set => RaiseAndSetIfChanged(ref _url, value);
    }

    public string ErrorMessage
    {
        get => _errorMessage;
        private set => RaiseAndSetIfChanged(ref _errorMessage, value);
    }

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Writes the config into the client's config file, tells the app (MsgClientUpdated) and closes.
    /// </summary>
    public async Task Save()
    {
        // A client without a config gets a copy holding a new one, so the saved file and the
        // message both carry a config.
        var client = _client.Config is { Value: not null } ? _client : _client with { Config = FSharpOption<ClientConfig>.Some(new ClientConfig()) };
        client.Config.Value.Url = Url.Trim();
        try
        {
            await new SaveClientConfigFeature(ClientStructure.getClientConfigFile(client.Path), client.Config.Value, Io).Save();
        }
        catch (Exception e)
        {
            // After a failed save the overlay stays open with the error shown, and nothing is
            // published.
            ErrorMessage = e.Message;
            return;
        }

        GlobalHub.publish(new MsgClientUpdated(client));
        Close();
    }

    private void Close()
    {
        GlobalHub.publish(new CloseOverlayMessage(this));
        Dispose();
    }
}
