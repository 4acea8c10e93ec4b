/*
 * Status of a test set: unknown, passed or failed.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum TestSetStatus
{
    Unknown,
    Passed,
    Failed
}
