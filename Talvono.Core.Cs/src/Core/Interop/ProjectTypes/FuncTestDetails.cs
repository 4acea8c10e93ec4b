/*
 * The name and description of a functional test.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record FuncTestDetails(string Name, string Description);
