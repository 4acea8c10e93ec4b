namespace Talvono.Core.Infra.Actors.Hub;

/// <summary>
/// A message on its way to a hub.
/// </summary>
public record HubRequest(IMsg Msg);
