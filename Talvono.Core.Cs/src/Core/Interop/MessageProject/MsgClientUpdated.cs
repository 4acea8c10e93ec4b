using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core.Interop.MessageProject;

/// <summary>
/// A client of the project changed, e.g. its config was saved.
/// </summary>
public record MsgClientUpdated(ClientGroup Client) : IMsg;
