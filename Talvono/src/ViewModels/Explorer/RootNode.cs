using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// The node of one client at the top of a tree.
/// </summary>
public abstract class RootNode : NodeBase
{
    private ClientGroup _client;
    private Type? _clientType;

    protected RootNode(ClientGroup cg, Type? clientType)
    {
        _client = cg;
        _clientType = clientType;
        Title = cg.Name;
        OpenClientConfigCommand = CreateCommand(OnOpenClientConfig);
    }

    public ClientGroup Client
    {
        get => _client;
        set
        {
            RaiseAndSetIfChanged(ref _client, value);
            this.RaisePropertyChanged(nameof(ClientPath));
        }
    }

    public string ClientPath => Client.Path;

    /// <summary>
    /// The compiled client class; null until the client is compiled.
    /// </summary>
    public Type? ClientType
    {
        get => _clientType;
        private set => RaiseAndSetIfChanged(ref _clientType, value);
    }

    public ICommand OpenClientConfigCommand { get; }

    /// <summary>
    /// Takes the newly compiled client class and fills the node again; the same class changes nothing.
    /// </summary>
    public void UpdateClientType(Type? clientType)
    {
        if (clientType == ClientType)
        {
            return;
        }

        ClientType = clientType;
        Init();
    }

    private void OnOpenClientConfig()
    {
        GlobalHub.publish(new OpenOverlayMessage(new ClientConfigOverlayViewModel(Client)));
    }
}
