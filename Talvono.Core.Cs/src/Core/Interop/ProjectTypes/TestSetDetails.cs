/*
 * The name and description of a test set, with its RunSequentially flag.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record TestSetDetails(string Name, string Description, bool RunSequentially);
