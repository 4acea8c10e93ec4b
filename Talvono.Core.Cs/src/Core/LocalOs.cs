namespace Talvono.Core;

/// <summary>
/// The real file system, with the log in the app data folder.
/// </summary>
public class LocalOs : IOs
{
    public LocalOs(string appDataPath)
    {
        AppDataPath = appDataPath;
        Log = new FileLog(Path.Combine(appDataPath, "talvono.log"));
    }

    /// <summary>
    /// The app's instance, over the user's local app data folder.
    /// </summary>
    public static LocalOs Instance { get; } = new(Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
        "Talvono"));

    public IFileIo File { get; } = new LocalFile();

    public IDirIo Dir { get; } = new LocalDir();

    public ILogIo Log { get; }

    public string AppDataPath { get; }
}
