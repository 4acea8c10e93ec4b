/*
 * Lists the recent projects, keeps one selected and publishes ProjectSelectedMessage for it.
 * Projects come from the root, from NewProjectCreatedMessage and from opening a folder. A
 * selection made through SelectedProject also starts MonitorChangesFeature on the project folder,
 * while Load selects directly and starts none.
 */
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.AppTypes;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Utils;
using Talvono.ViewModels.Overlay;

namespace Talvono.ViewModels.ProjectEnv;

/// <summary>
/// The recent projects, exactly one of them selected once loaded. Selecting one watches its folder and
/// tells the explorers (ProjectSelectedMessage).
/// </summary>
public class ProjectMenuViewModel : ViewModelBase
{
    private ProjectSelection? _selectedProject;

    public ProjectMenuViewModel()
    {
        NewProjectCommand = CreateCommand(OnNewProject);
        OpenProjectCommand = CreateCommand(OnOpenProject);
        SubscribeOnUiThread<NewProjectCreatedMessage>(m => AddAndSelect(m.Package, m.ProjectPath));
    }

    public ObservableCollection<ProjectSelection> RecentProjects { get; } = [];

    public ProjectSelection? SelectedProject
    {
        get => _selectedProject;
        set
        {
            // Deselecting in the list leaves the project selected.
            if (value is null || value == _selectedProject)
            {
                // Reselecting the current project also stops here, so no second
                // MonitorChangesFeature run starts.
                return;
            }

            Select(value);
            Exec(() => new MonitorChangesFeature(Io).Run(new Project(value.Path)));
        }
    }

    public ICommand NewProjectCommand { get; }

    public ICommand OpenProjectCommand { get; }

    private string CurrentPackage => SelectedProject?.Package ?? "";

    /// <summary>
    /// Lists the projects of root and selects its first one, whose folder the start already watches.
    /// </summary>
    public void Load(Root root)
    {
        RecentProjects.Clear();
        foreach (var package in root.Packages)
        {
            foreach (var project in package.Projects)
            {
                RecentProjects.Add(new ProjectSelection(package.Name, project.Path));
            }
        }

        // First throws when root lists no project, so root must hold at least one.
        Select(RecentProjects.First());
    }

    private void Select(ProjectSelection project)
    {
        foreach (var p in RecentProjects)
        {
            // Every flag is reset, so exactly one entry shows as selected.
            p.IsSelected = p == project;
        }

        // The field is set directly rather than through the setter, so Select alone starts no
        // watch.
        RaiseAndSetIfChanged(ref _selectedProject, project, nameof(SelectedProject));
        GlobalHub.publish(new ProjectSelectedMessage(new Project(project.Path)));
    }

    private void AddAndSelect(string package, string path)
    {
        var fullPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
        // Paths are compared as absolute paths without a trailing separator, so '/p/demo/' and
        // '/p/demo' match and no duplicate entry is added.
        var project = RecentProjects.FirstOrDefault(p => Path.TrimEndingDirectorySeparator(Path.GetFullPath(p.Path)) == fullPath);
        if (project is null)
        {
            project = new ProjectSelection(package, fullPath);
            RecentProjects.Add(project);
        }

        // Going through the setter selects and watches a new or different project; a project
        // already selected is left as it is.
        SelectedProject = project;
    }

    private void OnNewProject()
    {
        // The new project takes the current package, which is empty when nothing is selected.
        GlobalHub.publish(new OpenOverlayMessage(new AddNewProjectOverlayViewModel(CurrentPackage)));
    }

    private async Task OnOpenProject()
    {
        var (selected, folder) = await DialogUtils.OpenFolder("Open a folder as project");
        if (selected)
        {
            AddAndSelect(CurrentPackage, folder);
        }
    }
}
