/*
 * Visits an explorer tree depth first, running an action on each item that passes a check and
 * optionally passing a file change message along.
 */
using System;
using System.Linq;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer;

public static class NodeWalker
{
    private static readonly object key = new object();

    public static void Walk(IExplorerItem[] items, FileChangeMessage msg, Action<IExplorerItem, FileChangeMessage> doAction, Func<IExplorerItem, bool> check)
    {
        // Both overloads share one lock, so walks on different threads run one at a time, while
        // the re-entrant lock lets this thread's recursive calls proceed.
        lock (key)
        {
            var item = items.FirstOrDefault();
            if (item == null)
                return;

            if (check(item))
            {
                doAction(item, msg);
            }

            // Children are visited before later siblings, giving pre-order traversal.
            Walk(item.Items.ToArray(), msg, doAction, check);
            Walk(items.Skip(1).ToArray(), msg, doAction, check);
        }
    }

    public static void Walk(IExplorerItem[] items, Action<IExplorerItem> doAction, Func<IExplorerItem, bool> check)
    {
        lock (key)
        {
            var item = items.FirstOrDefault();
            if (item == null)
                return;

            if (check(item))
            {
                doAction(item);
            }

            // Same pre-order as the message overload.
            Walk(item.Items.ToArray(), doAction, check);
            Walk(items.Skip(1).ToArray(), doAction, check);
        }
    }
}
