namespace Talvono.Core;

public interface IFileIo
{
    string ReadAllText(string path);

    void WriteAllText(string path, string text);

    bool Exists(string path);

    /// <summary>
    /// Copies a file, replacing the destination.
    /// </summary>
    void Copy(string source, string destination);
}
