using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.Core.Infra.Actors;

/// <summary>
/// The app-wide hub. Handlers run on a background thread, each receiving its messages in publish order.
/// </summary>
public static class GlobalHub
{
    private static readonly MessageHub _hub = new();

    public static void publish<T>(T msg) => _hub.Post(msg!);

    public static IDisposable subscribe<T>(Action<T> handler) => _hub.Subscribe(handler);

    /// <summary>
    /// The handler's task is awaited before its next message, without holding up other subscribers.
    /// </summary>
    public static IDisposable subscribeTask<T>(Func<T, Task> handler) => _hub.SubscribeTask(handler);

    internal static void Close() => _hub.Close();
}
