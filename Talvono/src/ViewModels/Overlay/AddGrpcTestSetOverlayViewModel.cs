/*
 * Builds a dialog overlay for creating a named, described collection of functional tests for one
 * client group. The constructor lists the group names and selects the first. It fills FuncTests
 * with one checkable wrapper per test of that group. Changing SelectedClient rebuilds that list
 * and the target path. On OK, the checked tests go to AddTestSetFeature, the overlay closes, and
 * then the collection is added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ReactiveUI;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Features;
using Talvono.Messages;

namespace Talvono.ViewModels.Overlay;

public class AddGrpcTestSetOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    public string Title { get; } = "Create a new collection of functional tests";

    /// <summary>
    /// Kept so the chosen group can be looked up by name; each lookup takes the first group with a
    /// matching name, so a duplicate name resolves to the earliest group.
    /// </summary>
    private readonly ClientGroup[] _clientGroups;
    /// <summary>
    /// Folder the new collection goes under. It starts as the caller's value but is replaced by the
    /// selected group's test set path whenever SelectedClient changes.
    /// </summary>
    private string _rootPath;
    private string _selectedClient;
    private string _description = "";

    public AddGrpcTestSetOverlayViewModel(ClientGroup[] clientGroups, string rootPath)
    {
        _rootPath = rootPath;
        _clientGroups = clientGroups;
        CancelCommand = CreateCommand(Close);
        Clients = clientGroups.Select(c => c.Name).ToList();
        // First() throws when clientGroups is empty, so at least one group is required.
        _selectedClient = Clients.First();

        // A null or empty root falls back to the test set path of the first group, which is also
        // the one selected.
        if (string.IsNullOrEmpty(rootPath))
        {
            _rootPath = TestSetStructure.getTestSetPath(clientGroups[0].Path);
        }

        FuncTests = clientGroups.First(c => c.Name == _selectedClient).FuncTests.Select(m => new FuncTestSelection(m))
            .Then(m => new System.Collections.ObjectModel.ObservableCollection<FuncTestSelection>(m));

        OkayCommand = CreateCommand(OnOkay);
        Description = "";
        SubscribeTo<string>(vm => ((AddGrpcTestSetOverlayViewModel)vm).SelectedClient, OnSelectedClientChanged);
    }

    [Required(ErrorMessage = "A description is required")]
    public string Description
    {
        get => _description;
        set => this.RaiseAndSetIfChanged(ref _description, value);
    }
    
    private string _name = "";
    
    [Required(ErrorMessage = "A collection name is required")]
    public string Name
    {
        get => _name;
        set
        {
            this.RaiseAndSetIfChanged(ref _name, value);
            // CanRun is computed from Name and has no setter of its own, so its change must be
            // raised here for bindings to read it again.
            this.RaisePropertyChanged(nameof(CanRun));
        }
    }

    public ICommand OkayCommand { get; }
    public ICommand CancelCommand { get; }

    public List<string> Clients { get; }
    public System.Collections.ObjectModel.ObservableCollection<FuncTestSelection> FuncTests { get; }

    public string SelectedClient
    {
        get => _selectedClient;
        set => this.RaiseAndSetIfChanged(ref _selectedClient, value);
    }

    /// <summary>
    /// Only Name is checked, so a blank Description does not block it; for example, a Name of "  "
    /// gives false.
    /// </summary>
    public bool CanRun => !string.IsNullOrWhiteSpace(Name);

    public void Close()
    {
        Dispose();
        GlobalHub.publish(new CloseOverlayMessage(this));
    }

    private void OnSelectedClientChanged(ViewModelBase obj)
    {
        AddGrpcTestSetOverlayViewModel vm = (AddGrpcTestSetOverlayViewModel)obj;
        ClientGroup clientGroup = vm._clientGroups.First(c => c.Name == vm.SelectedClient);
        _rootPath = TestSetStructure.getTestSetPath(clientGroup.Path);
        // Clearing and refilling the same collection keeps existing bindings to FuncTests, but
        // earlier check marks are lost.
        FuncTests.Clear();
        foreach (FuncTestGroup x in clientGroup.FuncTests)
        {
            FuncTests.Add(new FuncTestSelection(x));
        }
    }

    private async Task OnOkay()
    {
        ClientGroup clientGroup = _clientGroups.First(c => c.Name == SelectedClient);
        // Only ticked entries are passed on; if none are ticked, this yields an empty array.
        FuncTestGroup[] selectedFuncTests = FuncTests.Where(f => f.IsAdded).Select(t => t.FuncTest)
            .ToArray();
        
        // Close disposes this view model, so the feature is built from its values first. The
        // overlay is then dismissed before the add is awaited.
        AddTestSetFeature addFeat = new(Io, clientGroup, _name, _rootPath, selectedFuncTests, _description);
        Close();
        await addFeat.Add();
    }

    public class FuncTestSelection(FuncTestGroup fg) : ViewModelBase
    {
        private bool _isAdded;

        public bool IsAdded
        {
            get => _isAdded;
            set => this.RaiseAndSetIfChanged(ref _isAdded, value);
        }

        public FuncTestGroup FuncTest { get; } = fg;
        
        /// <summary>
        /// Shows only the last path segment; for example, "tests/login.json" gives "login.json".
        /// </summary>
        public string Filename => System.IO.Path.GetFileName(FuncTest.TestFile);
    }
}
