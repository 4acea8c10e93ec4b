/*
 * Collects a client's source (.proto files or a reflection URL), lists the services found there
 * and, on Okay, generates and compiles the client of one service into the project. Discover fills
 * DiscoveredServices and picks a sole service itself. Okay checks the name and runs Discover
 * itself when nothing is selected; AddClient then generates, compiles and registers the client.
 * Two ClientCompileMessages bracket the build: a start message, then an end message carrying the
 * compiled type or null. Failures land in ErrorMessage, and a failed build removes the client
 * folder it made.
 */
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc;
using Talvono.Messages;
using Talvono.Utils;

namespace Talvono.ViewModels.Overlay;

/// <summary>
/// Adds a client to the project from .proto files or from a server's reflection URL: its C#
/// sources are generated into the client's folder and compiled. Errors are shown, not thrown.
/// </summary>
public class AddGrpcServiceOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    private readonly Project _project;
    private bool _isProtoFilesChecked;
    private string _reflectionUrl = "";
    private string _protoFile = "";
    private string _address = "";
    private string? _selectedDiscoveredService;
    private string _clientName = "";
    private string _description = "";
    private string _errorMessage = "";

    public AddGrpcServiceOverlayViewModel(Project project)
    {
        _project = project;
        DiscoverCommand = CreateCommand(OnDiscover);
        OkayCommand = CreateCommand(Okay);
        CancelCommand = CreateCommand(Close);
    }

    public string Title => "Add a gRPC client";

    /// <summary>
    /// From .proto files; otherwise from a reflection URL.
    /// </summary>
    public bool IsProtoFilesChecked
    {
        get => _isProtoFilesChecked;
        set => RaiseAndSetIfChanged(ref _isProtoFilesChecked, value);
    }

    public string ReflectionUrl
    {
        get => _reflectionUrl;
        set => RaiseAndSetIfChanged(ref _reflectionUrl, value);
    }

    /// <summary>
    /// The .proto files, separated by ';'.
    /// </summary>
    public string ProtoFile
    {
        get => _protoFile;
        set => RaiseAndSetIfChanged(ref _protoFile, value);
    }

    /// <summary>
    /// The server a client made from .proto files calls.
    /// </summary>
    public string Address
    {
        get => _address;
        set => RaiseAndSetIfChanged(ref _address, value);
    }

    public ObservableCollection<string> DiscoveredServices { get; } = [];

    public string? SelectedDiscoveredService
    {
        get => _selectedDiscoveredService;
        set => RaiseAndSetIfChanged(ref _selectedDiscoveredService, value);
    }

    public string ClientName
    {
        get => _clientName;
        set => RaiseAndSetIfChanged(ref _clientName, value);
    }

    public string Description
    {
        get => _description;
        set => RaiseAndSetIfChanged(ref _description, value);
    }

    /// <summary>
    /// What went wrong last; empty when nothing did.
    /// </summary>
    public string ErrorMessage
    {
        get => _errorMessage;
        private set
        {
            RaiseAndSetIfChanged(ref _errorMessage, value);
            // HasError is computed from ErrorMessage, so its change is raised here; without this,
            // anything bound to HasError would not follow the error text.
            this.RaisePropertyChanged(nameof(HasError));
        }
    }

    public bool HasError => ErrorMessage != "";

    /// <summary>
    /// Lists the services of the reflection URL, or of the .proto files picked in a file dialog.
    /// </summary>
    public ICommand DiscoverCommand { get; }

    public ICommand OkayCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Lists the services of ProtoFile or ReflectionUrl; one service alone is selected.
    /// </summary>
    public async Task Discover()
    {
        ErrorMessage = "";
        DiscoveredServices.Clear();
        // Clearing first means a failed or empty lookup leaves nothing from an earlier source
        // selectable, which Okay relies on when it reruns Discover.
        SelectedDiscoveredService = null;
        IsBusy = true;
        try
        {
            var services = IsProtoFilesChecked
                ? await ClientCode.listServices(ProtoFiles())
                : await ClientCode.discoverServices(ReflectionUrl.Trim());
            if (services.IsError)
            {
                ErrorMessage = services.ErrorValue.Message;
                // The return still runs the finally block, so IsBusy drops on errors too.
                return;
            }

            foreach (var service in services.ResultValue)
            {
                DiscoveredServices.Add(service);
            }

            // A single service is picked for the user; with several, SelectedDiscoveredService
            // stays null until the user chooses.
            if (DiscoveredServices.Count == 1)
            {
                SelectedDiscoveredService = DiscoveredServices[0];
            }
            else if (DiscoveredServices.Count == 0)
            {
                ErrorMessage = "No service found";
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Makes the client of the selected service and closes the overlay; on an error, shows it and
    /// leaves the project as it was.
    /// </summary>
    public async Task Okay()
    {
        var name = ClientName.Trim();
        var clientPath = ClientStructure.getClientPath(_project, name);
        // The checks run in order and the first failure wins: a blank name, then a name with
        // characters invalid in a file name, then a folder or file already at the client's path.
        ErrorMessage = name == "" ? "Enter a client name"
            : name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? $"Not a valid client name: {name}"
            : Io.Dir.Exists(clientPath) || Io.File.Exists(clientPath) ? $"The project already has a client named {name}"
            : "";
        if (HasError)
        {
            return;
        }

        if (SelectedDiscoveredService is null)
        {
            // Discover selects only when it finds exactly one service, so the selection is checked
            // again.
            await Discover();
            if (SelectedDiscoveredService is null)
            {
                // Discover's own error is kept; otherwise several services were found, for example
                // two, and none was chosen.
                ErrorMessage = HasError ? ErrorMessage : "Select a service";
                return;
            }
        }

        IsBusy = true;
        // The start is announced before the build, and the finally block always sends the matching
        // end message.
        GlobalHub.publish(new ClientCompileMessage(true, name));
        Type? clientType = null;
        try
        {
            clientType = await AddClient(name, clientPath, SelectedDiscoveredService);
        }
        catch (Exception e)
        {
            ErrorMessage = e.Message;
            if (Io.Dir.Exists(clientPath))
            {
                // The name check found nothing at clientPath, so any folder there now was made by
                // this attempt and is removed.
                Io.Dir.Delete(clientPath, true);
            }
        }
        finally
        {
            IsBusy = false;
            GlobalHub.publish(new ClientCompileMessage(false, name, clientType));
        }

        // clientType stays null when AddClient threw, so the overlay stays open with the error
        // shown.
        if (clientType != null)
        {
            Close();
        }
    }

    private async Task<Type> AddClient(string name, string clientPath, string service)
    {
        var source = IsProtoFilesChecked ? ProtoFile.Trim() : ReflectionUrl.Trim();
        // Check turns each failed F# result into a thrown exception, so every failure in this
        // chain reaches Okay's catch.
        var csFiles = Check(IsProtoFilesChecked
            ? await ClientCode.generateFromProtos(ProtoFiles(), clientPath)
            : await ClientCode.generateFromReflection(source, clientPath));
        var dll = Path.Combine(clientPath, name + ".dll");
        var clientType = Check(await new CompileFeature(Io, name).Compile(csFiles, dll, service));

        await new AddClientFeature(_project, name, service, source, Description.Trim(), csFiles, dll, clientType, Io).Add();
        // The address is written only for a client made from .proto files, only when one was
        // typed, and only after the client is added.
        if (IsProtoFilesChecked && Address.Trim() != "")
        {
            await ClientStructure.updateClientConfig(Io, ClientStructure.getClientConfigFile(clientPath),
                new ClientConfig { Url = Address.Trim() });
        }

        return clientType;
    }

    private async Task OnDiscover()
    {
        if (IsProtoFilesChecked)
        {
            var (selected, files) = await DialogUtils.OpenFile("Proto files of the service", "Proto (*.proto)", ["*.proto"], true);
            if (selected)
            {
                // The picked files are joined with ';', the separator ProtoFiles splits on.
                ProtoFile = string.Join(";", files);
            }
        }

        // This runs even when the dialog was cancelled, so the existing ProtoFile or ReflectionUrl
        // is listed.
        await Discover();
    }

    /// <summary>
    /// Blanks are dropped and entries trimmed: 'a.proto; ;b.proto ' gives a.proto and b.proto.
    /// </summary>
    private string[] ProtoFiles() =>
        ProtoFile.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    private static T Check<T>(FSharpResult<T, Exception> result) =>
        result.IsOk ? result.ResultValue : throw result.ErrorValue;

    private void Close()
    {
        // The host clears its overlay only while it is still this one; this view model is then
        // disposed.
        GlobalHub.publish(new CloseOverlayMessage(this));
        Dispose();
    }
}
