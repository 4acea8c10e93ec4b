using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Features.Session;
using Talvono.Grpc;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer.Client;

/// <summary>
/// A client of the project. Until it is compiled it shows a "not loaded" child; once compiled, one
/// node per method.
/// </summary>
public class ClientRootNode : RootNode
{
    private bool _isLoaded;
    private bool _isSessionLoaded;

    public ClientRootNode(ClientGroup cg, Type? clientType) : base(cg, clientType)
    {
        CompileCommand = CreateCommand(Compile);
        ExportCommand = CreateCommand(OnExport);
        DeleteCommand = CreateCommand(Delete);
        this.WhenAnyValue(n => n.IsBusy).Subscribe(_ => this.RaisePropertyChanged(nameof(CanShowActions)))
            .Then(MarkForCleanup);
    }

    /// <summary>
    /// Whether the methods are shown.
    /// </summary>
    public bool IsLoaded
    {
        get => _isLoaded;
        private set => RaiseAndSetIfChanged(ref _isLoaded, value);
    }

    public bool CanShowActions => !IsBusy;

    public ICommand CompileCommand { get; }

    public ICommand ExportCommand { get; }

    /// <summary>
    /// Deletes the client's folder at once; ask the user first.
    /// </summary>
    public ICommand DeleteCommand { get; }

    public override void Init()
    {
        Clear();
        if (ClientType is null)
        {
            AddItem(new EmptyNode());
            IsLoaded = false;
            return;
        }

        foreach (var method in ServiceClient.findMethods(ClientType))
        {
            var node = new MethodNode(method);
            AddItem(node);
            node.Init();
        }

        IsLoaded = true;
    }

    /// <summary>
    /// Compiles the client's sources and shows its methods; the first compile also opens the requests
    /// of the last session (see <see cref="LoadSession"/>).
    /// </summary>
    public async Task Compile()
    {
        IsBusy = true;
        try
        {
            var compile = new CompileFeature(Io, Client.Name);
            await compile.CompileExisting(Client.CodeFiles);
            if (compile.ClientType is { } clientType)
            {
                UpdateClientType(clientType);
                IsExpanded = true;
            }
        }
        finally
        {
            IsBusy = false;
        }

        if (IsLoaded)
        {
            LoadSession();
        }
    }

    /// <summary>
    /// Opens, once, a tab for each request of the client's autosave and requests folders; busy until
    /// they are open.
    /// </summary>
    public void LoadSession()
    {
        if (_isSessionLoaded)
        {
            return;
        }

        _isSessionLoaded = true;
        IsBusy = true;
        new LoadSessionFeature(ClientPath, Items.OfType<MethodNode>(), Io, _ => IsBusy = false).Run();
    }

    /// <summary>
    /// Writes the client's folder into zipFile.
    /// </summary>
    public void Export(string zipFile)
    {
        var result = new SharingFeature().ExportClient(Io, zipFile, Client);
        if (result.IsOk)
        {
            Io.Log.Info($"Export created: {zipFile}");
        }
        else
        {
            Io.Log.Error(result.ErrorValue);
        }
    }

    private async Task OnExport()
    {
        var zipFile = await new SharingFeature().GetZipFile(Client.Name + "_client_export.zip");
        if (!string.IsNullOrEmpty(zipFile))
        {
            Export(zipFile);
        }
    }

    private void Delete()
    {
        Io.Dir.Delete(ClientPath, true);
        GlobalHub.publish(new ClientDeletedMessage(Client));
    }
}
