/*
 * Holds one selectable project entry for binding: a package, a path and a display name taken from
 * the path. Each of these, and the selection flag, raises a change notification when set.
 */
namespace Talvono.ViewModels.ProjectEnv;

public class ProjectSelection : ViewModelBase
{
    private bool _isSelected;
    private string _name;
    private string _path;
    private string _package;

    public ProjectSelection(string package, string path)
    {
        // GetFileName keeps only the last path segment, so "/repo/Api" gives "Api", and a path
        // ending in a separator gives an empty name.
        _name = System.IO.Path.GetFileName(path);
        _path = path;
        _package = package;
    }

    public string Name
    {
        get => _name;
        private set => this.RaiseAndSetIfChanged(ref _name, value);
    }

    public string Path
    {
        get => _path;
        private set => this.RaiseAndSetIfChanged(ref _path, value);
    }

    public string Package
    {
        get => _package;
        set => this.RaiseAndSetIfChanged(ref _package, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => this.RaiseAndSetIfChanged(ref _isSelected, value);
    }
}
