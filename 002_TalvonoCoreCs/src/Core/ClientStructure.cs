namespace Talvono.Core;

/// <summary>
/// Layout of a client folder inside a project.
/// </summary>
public static class ClientStructure
{
    /// <summary>
    /// Folder of the requests saved on their own.
    /// </summary>
    public const string AutoSaveFolderName = "AutoSave";
}
