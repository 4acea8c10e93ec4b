namespace Talvono.Core;

public interface IDirIo
{
    void Delete(string path, bool recursive);

    /// <summary>
    /// Full paths of the sub-folders.
    /// </summary>
    string[] GetDirectories(string path);

    string[] GetFiles(string path, string pattern, SearchOption option);

    void CreateDirectory(string path);

    bool Exists(string path);
}
