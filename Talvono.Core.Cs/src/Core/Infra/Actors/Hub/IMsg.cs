namespace Talvono.Core.Infra.Actors.Hub;

/// <summary>
/// A message sent through a hub.
/// </summary>
public interface IMsg
{
}
