namespace Talvono.Core.Infra.Actors.Hub;

/// <summary>
/// A message bus. Handlers run on a background thread, each receiving its messages in publish order.
/// </summary>
public interface IHub
{
    /// <summary>
    /// Handles every published message that is a T, until the result is disposed.
    /// </summary>
    IDisposable Subscribe<T>(Action<T> handler);

    void Publish(HubRequest request);
}
