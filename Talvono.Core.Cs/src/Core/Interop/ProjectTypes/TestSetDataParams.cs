/*
 * A test set: its details, its client folder and the test files it holds.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record TestSetDataParams(TestSetDetails Details, string ClientPath, TestSetFileParam[] Files);
