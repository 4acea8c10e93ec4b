namespace Talvono.Core;

/// <summary>
/// The app's access to files, folders and the log.
/// </summary>
public interface IOs
{
    IFileIo File { get; }

    IDirIo Dir { get; }

    ILogIo Log { get; }

    /// <summary>
    /// Folder holding the app state, the settings and the log.
    /// </summary>
    string AppDataPath { get; }
}
