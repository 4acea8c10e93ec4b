using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Messages;

/// <summary>
/// The project the app shows now.
/// </summary>
public class ProjectSelectedMessage(Project project) : MessageBase
{
	public Project Project { get; } = project;
}
