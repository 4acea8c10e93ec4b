/*
 * One test file of a set and whether it is active.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record TestSetFileParam(string File, bool IsActive);
