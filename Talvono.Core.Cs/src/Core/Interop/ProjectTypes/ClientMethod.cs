/*
 * A method of a client, known only by its name.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record ClientMethod(string Name);
