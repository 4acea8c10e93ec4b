/*
 * Checks that GlobalHub delivers messages in order and that a disposed subscription gets nothing
 * more.
 */
using Talvono.Core.Infra.Actors;

namespace Talvono.Tests.Core;

public class HubTests
{
    private record Ping(int N);

    [Fact]
    public async Task Hub_delivers_in_order_and_nothing_after_dispose()
    {
        var received = new List<int>();
        var firstTwo = new TaskCompletionSource();
        // The list is locked because the handler may run on a different thread from the final
        // assert.
        var sub = GlobalHub.subscribe<Ping>(p =>
        {
            lock (received) received.Add(p.N);
            if (p.N == 2) firstTwo.SetResult();
        });
        var last = new TaskCompletionSource();
        // A second subscriber signals when 3 is delivered; the 100 ms delay after it leaves room
        // for any late delivery to `sub`.
        using var witness = GlobalHub.subscribe<Ping>(p => { if (p.N == 3) last.SetResult(); });

        GlobalHub.publish(new Ping(1));
        GlobalHub.publish(new Ping(2));
        await firstTwo.Task.WaitAsync(TimeSpan.FromSeconds(5));
        sub.Dispose();
        GlobalHub.publish(new Ping(3));
        await last.Task.WaitAsync(TimeSpan.FromSeconds(5));
        await Task.Delay(100);

        lock (received) Assert.Equal([1, 2], received);
    }
}
