using Talvono.Core.Infra.Actors;

namespace Talvono.Core;

public static class Shutdown
{
    /// <summary>
    /// Ends the global hub's subscriptions. Each log line is already on disk, so the log needs no flush.
    /// The process itself is left to end.
    /// </summary>
    public static void closeApp()
    {
        LocalOs.Instance.Log.Resume();
        LocalOs.Instance.Log.Info("Talvono closed");
        GlobalHub.Close();
    }
}
