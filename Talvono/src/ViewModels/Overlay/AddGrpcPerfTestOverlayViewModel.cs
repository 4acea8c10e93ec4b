/*
 * Backs an overlay for creating a gRPC performance test, collecting a client group, a method, a
 * name and a description and passing them to AddPerfTestFeature when okay runs. The selection
 * starts on the first client group. Changing SelectedClient triggers a handler that recomputes the
 * perf folder from that client's path and replaces the method names in place. Both commands finish
 * through Close, which disposes the view model and then publishes a close message for it.
 */
using System.ComponentModel.DataAnnotations;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;

namespace Talvono.ViewModels.Overlay;

public class AddGrpcPerfTestOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    private readonly ClientGroup[] _clientGroups;
    /// <summary>
    /// Holds the caller's path when it is non-empty, otherwise the perf folder of the first group;
    /// any later client change overwrites it with that client's perf folder.
    /// </summary>
    private string _rootPath;
    private string _selectedClient;
    private string _selectedMethod;
    private string _description = "";
    private string _name = "";

    public AddGrpcPerfTestOverlayViewModel(ClientGroup[] clientGroups, string rootPath)
    {
        _rootPath = rootPath;
        _clientGroups = clientGroups;
        CancelCommand = CreateCommand(Close);
        Clients = clientGroups.Select(c => c.Name).ToList();
        // This call and Methods.First below throw on an empty group array or on a first group
        // without methods.
        _selectedClient = Clients.First();

        if (string.IsNullOrEmpty(rootPath))
        {
            _rootPath = PerfTestStructure.getPerfPath(clientGroups[0].Path);
        }

        Methods = clientGroups
            .First(c => c.Name == _selectedClient)
            .Methods
            .Select(m => m.Name)
            .Then(m => new ObservableCollection<string>(m));

        _selectedMethod = Methods.First();

        OkayCommand = CreateCommand(OnOkay);

        Description = "";
        
        SubscribeTo<string>(vm => ((AddGrpcPerfTestOverlayViewModel)vm).SelectedClient, OnSelectedClientChanged);
    }

    public string Title { get; } = "Create a new perf test";

    [Required(ErrorMessage = "A test description is required")]
    public string Description
    {
        get => _description;
        set => this.RaiseAndSetIfChanged(ref _description, value);
    }

    /// <summary>
    /// Computed from Name, which is why the Name setter raises a separate change notification for
    /// it.
    /// </summary>
    public bool CanRun => !string.IsNullOrWhiteSpace(Name);

    [Required(ErrorMessage = "A test name is required")]
    public string Name
    {
        get => _name;
        set
        {
            this.RaiseAndSetIfChanged(ref _name, value);
            this.RaisePropertyChanged(nameof(CanRun));
        }
    }

    public ICommand OkayCommand { get; }

    public ICommand CancelCommand { get; }
    public List<string> Clients { get; }
    /// <summary>
    /// The same collection is cleared and refilled on each client change, so bindings see the new
    /// method names without this property ever being reassigned.
    /// </summary>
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
        var vm = (AddGrpcPerfTestOverlayViewModel)obj;
        // Groups are matched by display name, so if two groups share a name, the first of them is
        // always the one used.
        var client = vm._clientGroups.First(c => c.Name == vm.SelectedClient);
        _rootPath = PerfTestStructure.getPerfPath(client.Path);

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
        var feature = new AddPerfTestFeature(Io, client, _name, _rootPath, _selectedClient, _selectedMethod, _description);
        // Close runs before Add is awaited, so the overlay is already gone while the perf test is
        // being added.
        Close();
        await feature.Add();
    }
}
