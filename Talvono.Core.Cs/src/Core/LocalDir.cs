/*
 * Passes each IDirIo directory operation straight to System.IO.Directory on the local disk, adding
 * no checks or handling of its own.
 */
namespace Talvono.Core;

public class LocalDir : IDirIo
{
    public void Delete(string path, bool recursive) => Directory.Delete(path, recursive);

    public string[] GetDirectories(string path) => Directory.GetDirectories(path);

    public string[] GetFiles(string path, string pattern, SearchOption option) =>
        Directory.GetFiles(path, pattern, option);

    public void CreateDirectory(string path) => Directory.CreateDirectory(path);

    public bool Exists(string path) => Directory.Exists(path);
}
