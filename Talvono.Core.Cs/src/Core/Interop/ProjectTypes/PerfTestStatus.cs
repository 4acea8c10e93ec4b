/*
 * Status of a performance test; draft is its only value.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum PerfTestStatus
{
    Draft
}
