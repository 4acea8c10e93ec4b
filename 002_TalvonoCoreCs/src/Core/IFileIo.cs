namespace Talvono.Core;

public interface IFileIo
{
    string ReadAllText(string path);

    void WriteAllText(string path, string text);

    bool Exists(string path);
}
