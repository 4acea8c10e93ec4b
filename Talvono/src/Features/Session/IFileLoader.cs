namespace Talvono.Features.Session;

/// <summary>
/// Opens one kind of file of a session.
/// </summary>
public interface IFileLoader
{
    /// <summary>
    /// Whether the file is of this loader's kind.
    /// </summary>
    bool CanLoad { get; }

    void Load();
}
