namespace Talvono.Core;

public static class FuncTestStructure
{
    /// <summary>
    /// Root folder of a client's functional tests.
    /// </summary>
    public static string getTestsPath(string clientPath) => Path.Combine(clientPath, "FuncTests");

    public static void createTestCasePath(IOs io, string path) => io.Dir.CreateDirectory(path);
}
