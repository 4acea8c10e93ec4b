namespace Talvono.Core.Infra.Actors.Hub;

/// <summary>
/// Delivers each message to the live subscriptions whose message type it has.
/// </summary>
internal class MessageHub : IHub
{
    private readonly object _lock = new();
    private readonly List<Subscription> _subscriptions = [];

    public IDisposable Subscribe<T>(Action<T> handler) =>
        Add(typeof(T), msg =>
        {
            handler((T)msg);
            return Task.CompletedTask;
        });

    public IDisposable SubscribeTask<T>(Func<T, Task> handler) => Add(typeof(T), msg => handler((T)msg));

    public void Publish(HubRequest request) => Post(request.Msg);

    /// <summary>
    /// Queues the message for every matching subscription; the lock keeps one order for all of them.
    /// </summary>
    public void Post(object msg)
    {
        lock (_lock)
        {
            foreach (var s in _subscriptions)
                if (s.MessageType.IsInstanceOfType(msg))
                    s.Post(msg);
        }
    }

    /// <summary>
    /// Ends every subscription.
    /// </summary>
    public void Close()
    {
        Subscription[] all;
        lock (_lock) all = _subscriptions.ToArray();
        foreach (var s in all) s.Dispose();
    }

    private Subscription Add(Type messageType, Func<object, Task> handler)
    {
        var s = new Subscription(messageType, handler, Remove);
        lock (_lock) _subscriptions.Add(s);
        return s;
    }

    private void Remove(Subscription s)
    {
        lock (_lock) _subscriptions.Remove(s);
    }
}
