/*
 * Asks for a parent folder and a name, creates the project folder there and announces it with
 * NewProjectCreatedMessage, which the project menu adds and selects. The package given at
 * construction travels with the message.
 */
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.Utils;

namespace Talvono.ViewModels.Overlay;

/// <summary>
/// Creates a project as a new folder, named ProjectName, in ParentFolder.
/// </summary>
public class AddNewProjectOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    private readonly string _package;
    private string _parentFolder = "";
    private string _projectName = "";

    public AddNewProjectOverlayViewModel(string package)
    {
        _package = package;
        SelectFolderCommand = CreateCommand(OnSelectFolder);
        OkayCommand = CreateCommand(OnOkay);
        CancelCommand = CreateCommand(Close);
    }

    public string Title => "New project";

    public string ParentFolder
    {
        get => _parentFolder;
        set => RaiseAndSetIfChanged(ref _parentFolder, value);
    }

    public string ProjectName
    {
        get => _projectName;
        set => RaiseAndSetIfChanged(ref _projectName, value);
    }

    public ICommand SelectFolderCommand { get; }

    public ICommand OkayCommand { get; }

    public ICommand CancelCommand { get; }

    private async Task OnSelectFolder()
    {
        var (selected, folder) = await DialogUtils.OpenFolder("Parent folder of the new project");
        if (selected)
        {
            ParentFolder = folder;
        }
    }

    /// <summary>
    /// Does nothing until both fields hold a usable value.
    /// </summary>
    private void OnOkay()
    {
        var name = ProjectName.Trim();
        // An invalid state is ignored without a message: a blank folder, a blank name, or a name
        // with characters invalid in a file name.
        if (string.IsNullOrWhiteSpace(ParentFolder) || name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            return;
        }

        // The trimmed parts are combined and made absolute: parent 'work ' and name ' demo' give
        // the full path of work/demo, resolved against the current directory.
        var projectPath = Path.GetFullPath(Path.Combine(ParentFolder.Trim(), name));
        Io.Dir.CreateDirectory(projectPath);
        GlobalHub.publish(new NewProjectCreatedMessage(_package, projectPath));
        Close();
    }

    private void Close()
    {
        GlobalHub.publish(new CloseOverlayMessage(this));
        Dispose();
    }
}
