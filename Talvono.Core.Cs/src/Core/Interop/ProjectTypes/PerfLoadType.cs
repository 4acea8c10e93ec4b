/*
 * Shape of a performance test's load: constant, a linear ramp-up or bursts.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum PerfLoadType
{
    Const,
    RampUpLinear,
    Burst
}
