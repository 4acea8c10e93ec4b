namespace Talvono.Grpc.Perf;

/// <summary>
/// A performance run under way: cancelling CancelSource stops it early; RunTask ends when it has
/// stopped.
/// </summary>
public sealed record PerfTestPlan(CancellationTokenSource CancelSource, Task RunTask);
