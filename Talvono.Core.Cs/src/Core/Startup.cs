namespace Talvono.Core;

public static class Startup
{
    /// <summary>
    /// The hubs need no start; this marks the start in the log.
    /// </summary>
    public static void init()
    {
        LocalOs.Instance.Log.Info("Talvono started");
    }
}
