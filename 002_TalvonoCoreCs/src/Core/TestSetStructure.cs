namespace Talvono.Core;

public static class TestSetStructure
{
    /// <summary>
    /// Root folder of a client's test sets and their reports.
    /// </summary>
    public static string getTestSetPath(string clientPath) => Path.Combine(clientPath, "TestSets");

    public static void createTestSetPath(IOs io, string path) => io.Dir.CreateDirectory(path);
}
