/*
 * The outcome of one validation rule: passed, failed or ignored.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum FuncTestValidationStatus
{
    Passed,
    Failed,
    Ignored
}
