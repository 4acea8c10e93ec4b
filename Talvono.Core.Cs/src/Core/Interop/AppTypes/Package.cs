/*
 * A named package and the projects grouped under it.
 */
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core.Interop.AppTypes;

public record Package(string Name, Project[] Projects);
