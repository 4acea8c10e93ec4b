/*
 * Passes each IFileIo file operation straight to System.IO.File on the local disk.
 */
namespace Talvono.Core;

public class LocalFile : IFileIo
{
    public string ReadAllText(string path) => File.ReadAllText(path);

    public void WriteAllText(string path, string text) => File.WriteAllText(path, text);

    public bool Exists(string path) => File.Exists(path);

    /// <summary>
    /// An existing destination file is overwritten.
    /// </summary>
    public void Copy(string source, string destination) => File.Copy(source, destination, true);
}
