using System.Runtime.CompilerServices;

namespace Talvono.Tests.Shell;

internal static class TempAppData
{
    /// <summary>
    /// A temp folder for the run, deleted when the run ends.
    /// </summary>
    public static string Folder { get; } = Path.Combine(Path.GetTempPath(), $"talvono-tests-{Guid.NewGuid():N}");

    /// <summary>
    /// The app keeps its data under the user's local application data folder, which on Linux is
    /// $XDG_DATA_HOME. Pointing that at the temp folder before any test runs keeps every test off the
    /// real app data.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(Folder, true);
    }

    /// <summary>
    /// A new empty folder inside the temp folder.
    /// </summary>
    public static string NewFolder(string prefix) => Directory.CreateDirectory(Path.Combine(Folder, $"{prefix}-{Guid.NewGuid():N}")).FullName;
}
