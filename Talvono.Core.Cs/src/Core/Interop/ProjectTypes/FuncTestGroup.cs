/*
 * A functional test, given by the path of its test file.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record FuncTestGroup(string TestFile);
