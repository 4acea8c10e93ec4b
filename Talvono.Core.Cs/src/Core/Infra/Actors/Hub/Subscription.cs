/*
 * Gives each hub handler its own unbounded queue and a reader loop, started on the thread pool
 * when the subscription is built, so messages reach the handler one at a time in post order.
 * Dispose completes the queue and unsubscribes.
 */
using System.Threading.Channels;

namespace Talvono.Core.Infra.Actors.Hub;

/// <summary>
/// One handler with its own queue, read in order on the thread pool.
/// </summary>
internal class Subscription : IDisposable
{
    private readonly Func<object, Task> _handler;
    private readonly Action<Subscription> _onDispose;
    private readonly Channel<object> _queue =
        Channel.CreateUnbounded<object>(new UnboundedChannelOptions { SingleReader = true });
    private volatile bool _isDisposed;

    public Subscription(Type messageType, Func<object, Task> handler, Action<Subscription> onDispose)
    {
        MessageType = messageType;
        _handler = handler;
        _onDispose = onDispose;
        Task.Run(Run);
    }

    public Type MessageType { get; }

    public void Post(object msg) => _queue.Writer.TryWrite(msg);

    public void Dispose()
    {
        _isDisposed = true;
        _queue.Writer.TryComplete();
        _onDispose(this);
    }

    private async Task Run()
    {
        await foreach (var msg in _queue.Reader.ReadAllAsync())
        {
            // Messages still queued when the subscription is disposed are dropped rather than
            // handled.
            if (_isDisposed) return;
            try
            {
                await _handler(msg);
            }
            catch (Exception e)
            {
                // A failing handler is logged and the loop goes on to the next message.
                LocalOs.Instance.Log.Error(e);
            }
        }
    }
}
