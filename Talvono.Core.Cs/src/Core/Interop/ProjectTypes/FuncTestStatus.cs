/*
 * Status of a functional test's last run: draft, passed or failed.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum FuncTestStatus
{
    Draft,
    Passed,
    Failed
}
