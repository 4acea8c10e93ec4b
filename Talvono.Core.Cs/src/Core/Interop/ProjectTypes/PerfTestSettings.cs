/*
 * Load settings of a performance test; the field suffixes give the units, milliseconds or seconds.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record PerfTestSettings(
    PerfLoadType LoadType,
    int VirtualUsers,
    int RampUpMsec,
    int InvokeIntervalMsec,
    int TestDurationSec,
    int BurstDurationSec,
    int BurstIntervalSec);
