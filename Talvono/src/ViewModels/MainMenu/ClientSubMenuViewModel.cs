using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Utils;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.MainMenu;

public class ClientSubMenuViewModel : ViewModelBase
{
    private readonly ClientExplorerViewModel _explorer;

    public ClientSubMenuViewModel(Action hide, ClientExplorerViewModel explorer)
    {
        _explorer = explorer;
        AddClientCommand = CreateCommand(OnAddClient);
        ImportCommand = CreateCommand(OnImport);
        HideCommand = CreateCommand(hide);
    }

    /// <summary>
    /// Opens the overlay that adds a client to the project the explorer shows.
    /// </summary>
    public ICommand AddClientCommand { get; }

    /// <summary>
    /// Adds a client exported to a zip file.
    /// </summary>
    public ICommand ImportCommand { get; }

    /// <summary>
    /// Hides the side panel.
    /// </summary>
    public ICommand HideCommand { get; }

    /// <summary>
    /// Adds the client exported in zipFile to the project and shows it; errors go to the log.
    /// </summary>
    public void Import(string zipFile)
    {
        if (_explorer.Project is not { } project)
        {
            return;
        }

        var result = new SharingFeature().ImportClient(Io, zipFile, project);
        if (result.IsError)
        {
            Io.Log.Error(result.ErrorValue);
            return;
        }

        Io.Log.Info($"Imported the client {result.ResultValue}");
        _explorer.ShowClient(result.ResultValue);
    }

    private void OnAddClient()
    {
        if (_explorer.Project is { } project)
        {
            GlobalHub.publish(new OpenOverlayMessage(new AddGrpcServiceOverlayViewModel(project)));
        }
    }

    private async Task OnImport()
    {
        var (selected, files) = await DialogUtils.OpenFile("Import a client", "Zip (*.zip)", ["*.zip"], false);
        if (selected)
        {
            Import(files[0]);
        }
    }
}
