namespace Talvono.Core;

public static class PerfTestStructure
{
    /// <summary>
    /// Root folder of a client's performance tests and their reports.
    /// </summary>
    public static string getPerfPath(string clientPath) => Path.Combine(clientPath, "PerfTests");
}
