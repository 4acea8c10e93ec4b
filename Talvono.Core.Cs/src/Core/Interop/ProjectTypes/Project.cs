namespace Talvono.Core.Interop.ProjectTypes;

/// <summary>
/// A project folder.
/// </summary>
public record Project(string Path)
{
    /// <summary>
    /// The last segment of the folder path.
    /// </summary>
    public string Name => System.IO.Path.GetFileName(System.IO.Path.TrimEndingDirectorySeparator(Path));
}
