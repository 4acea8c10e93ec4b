/*
 * Backs an overlay for creating a gRPC functional test: the user picks a client group, one of its
 * methods, a name and a description, and the okay command passes these to AddFuncTestFeature. The
 * constructor starts the selection on the first client group. A subscription on SelectedClient
 * refills the method list and recomputes the tests folder whenever the client changes. Okay and
 * cancel both end in Close, which disposes the view model and then publishes a close message for
 * it.
 */
using System.ComponentModel.DataAnnotations;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;

namespace Talvono.ViewModels.Overlay;

public class AddGrpcFuncTestOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    private readonly ClientGroup[] _clientGroups;
    /// <summary>
    /// Target folder for the new test. A non-empty constructor argument is kept only until the
    /// selected client changes; after that it is derived from that client's path.
    /// </summary>
    private string _rootPath;
    private string _selectedClient;
    private string _selectedMethod;
    private string _description = "";
    private string _name = "";

    public AddGrpcFuncTestOverlayViewModel(ClientGroup[] clientGroups, string rootPath)
    {
        _rootPath = rootPath;
        _clientGroups = clientGroups;
        CancelCommand = CreateCommand(Close);
        Clients = clientGroups.Select(c => c.Name).ToList();
        // Clients.First here and Methods.First below throw when there are no client groups or the
        // first group has no methods, so the caller must pass at least one group that has at least
        // one method.
        _selectedClient = Clients.First();

        if (string.IsNullOrEmpty(rootPath))
        {
            _rootPath = FuncTestStructure.getTestsPath(clientGroups[0].Path);
        }

        Methods = clientGroups
            .First(c => c.Name == _selectedClient)
            .Methods
            .Select(m => m.Name)
            .Then(m => new ObservableCollection<string>(m));

        _selectedMethod = Methods.First();

        OkayCommand = CreateCommand(OnOkay);

        Description = "";
        
        SubscribeTo<string>(vm => ((AddGrpcFuncTestOverlayViewModel)vm).SelectedClient, OnSelectedClientChanged);
    }

    public string Title { get; } = "Create a new functional test";

    [Required(ErrorMessage = "A test description is required")]
    public string Description
    {
        get => _description;
        set => this.RaiseAndSetIfChanged(ref _description, value);
    }

    public bool CanRun => !string.IsNullOrWhiteSpace(Name);

    [Required(ErrorMessage = "A test name is required")]
    public string Name
    {
        get => _name;
        set
        {
            this.RaiseAndSetIfChanged(ref _name, value);
            // CanRun has no backing field, so its change is raised here by hand; without it, bound
            // controls would keep the value CanRun had before Name changed.
            this.RaisePropertyChanged(nameof(CanRun));
        }
    }

    public ICommand OkayCommand { get; }

    public ICommand CancelCommand { get; }
    public List<string> Clients { get; }
    public ObservableCollection<string> Methods { get; }

    public string SelectedClient
    {
        get => _selectedClient;
        set => this.RaiseAndSetIfChanged(ref _selectedClient, value);
    }

    public string SelectedMethod
    {
        get => _selectedMethod;
        set => this.RaiseAndSetIfChanged(ref _selectedMethod, value);
    }

    public void Close()
    {
        Dispose();
        GlobalHub.publish(new CloseOverlayMessage(this));
    }


    private void OnSelectedClientChanged(ViewModelBase obj)
    {
        var vm = (AddGrpcFuncTestOverlayViewModel)obj;
        var client = vm._clientGroups.First(c => c.Name == vm.SelectedClient);
        _rootPath = FuncTestStructure.getTestsPath(client.Path);

        Methods.Clear();
        foreach (var m in client.Methods)
        {
            Methods.Add(m.Name);
        }

        // A client with no methods leaves no method selected.
        SelectedMethod = Methods.FirstOrDefault();
    }

    private async Task OnOkay()
    {
        var client = _clientGroups.First(c => c.Name == SelectedClient);
        // The feature is built from the current field values before Close runs, and the overlay is
        // closed before Add is awaited, so any failure in Add surfaces after the overlay is gone.
        var feature = new AddFuncTestFeature(Io, client, _name, _rootPath, _selectedClient, _selectedMethod, _description);
        Close();
        await feature.Add();
    }
}
