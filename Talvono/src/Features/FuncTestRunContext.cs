using System.Diagnostics;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Grpc.Execution;

namespace Talvono.Features;

/// <summary>
/// How a functional test run went besides its result: the time its call took.
/// </summary>
public sealed record FuncTestRunContext(FSharpOption<TimeSpan> Elapsed)
{
    /// <summary>
    /// The context of a run started at started (a Stopwatch timestamp) whose call ended as call; a
    /// failed call is logged.
    /// </summary>
    internal static FuncTestRunContext After(long started, CallResponse call, string testName, IOs io)
    {
        if (call.Error is { } e) io.Log.Warn($"The call of {testName} failed: {e.StatusCode} {e.Status.Detail}");
        return new FuncTestRunContext(FSharpOption<TimeSpan>.Some(call.Elapsed ?? Stopwatch.GetElapsedTime(started)));
    }
}
