using System.Collections;
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Core.PerfMetrics;
using Talvono.Features;
using Talvono.Grpc.Dynamic;
using Talvono.Grpc.Perf;
using static Talvono.Tests.FuncTests.FuncTestData;

namespace Talvono.Tests.PerfTests;

/// <summary>
/// Performance tests made as the perf test views make them, and the reports of their runs.
/// </summary>
internal static class PerfTestData
{
    public static PerfTestDataParams create(MethodInfo method, object[] methodParams, IList? requests,
        PerfTestSettings settings)
    {
        var (instance, type) =
            new ExportRequestFeature(method, methodParams, requests).GetExportInstance().ResultValue;
        return new PerfTestDataParams(new PerfTestDetails("echo load", "loads the echo"), method, type,
            DynamicTypes.emitResponseClassForMethod(method, false).ResultValue, settings, PerfTestStatus.Draft, instance,
            requests?.Cast<object>().ToList() ?? []);
    }

    /// <summary>
    /// A list of the method's request type holding the requests read from their protobuf JSON.
    /// </summary>
    public static IList requests(MethodInfo method, params string[] json)
    {
        var type = method.ReturnType.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type))!;
        foreach (var item in json) list.Add(message(type, item));
        return list;
    }

    /// <summary>
    /// Every report published on hub by the run plan starts, once the run has ended; whileRunning
    /// gets the plan as soon as the run starts.
    /// </summary>
    public static async Task<AllMetrics[]> run(IHub hub, Func<Task<PerfTestPlan>> start,
        Func<PerfTestPlan, Task>? whileRunning = null)
    {
        var received = new List<AllMetrics>();
        var ended = new TaskCompletionSource();
        using var _ = hub.Subscribe<IMsg>(m =>
        {
            if (m is AllMetrics metrics) received.Add(metrics);
            if (m is RunEnded) ended.SetResult();
        });

        var plan = await start();
        if (whileRunning != null) await whileRunning(plan);
        await plan.RunTask.WaitAsync(TimeSpan.FromSeconds(20));
        hub.Publish(Hub.createReq(new RunEnded()));
        await ended.Task.WaitAsync(TimeSpan.FromSeconds(5));
        return received.ToArray();
    }

    private sealed record RunEnded : IMsg;
}
