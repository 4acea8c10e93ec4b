/*
 * The name and description of a performance test.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record PerfTestDetails(string Name, string Description);
