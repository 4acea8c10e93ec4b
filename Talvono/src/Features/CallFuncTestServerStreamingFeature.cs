/*
 * Runs one server-streaming functional test and times it. Run takes a timestamp, awaits
 * FuncTestRun.serverStreaming, and passes the start time, the response and the test's name to
 * FuncTestRunContext.After. Exceptions are not caught.
 */
using System.Diagnostics;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.FuncTest;

namespace Talvono.Features;

/// <summary>
/// Runs a server-streaming functional test against the client's server, reading the stream to its end.
/// </summary>
public class CallFuncTestServerStreamingFeature
{
    private readonly FuncTestDataParams _testData;
    private readonly object[] _methodParams;
    private readonly ClientConfig _config;
    private readonly IOs _io;

    public CallFuncTestServerStreamingFeature(FuncTestDataParams testData, object[] methodParams, ClientConfig config,
        IOs io)
    {
        _testData = testData;
        _methodParams = methodParams;
        _config = config;
        _io = io;
    }

    public async Task<(FuncTestResultServerStreaming result, FuncTestRunContext ctx)> Run()
    {
        // The timestamp is taken before the call, so the time includes reading every streamed
        // response.
        var started = Stopwatch.GetTimestamp();
        // Any exception thrown here propagates out of Run.
        var result = await FuncTestRun.serverStreaming(_testData, _methodParams, _config);
        return (result, FuncTestRunContext.After(started, result.Response, _testData.Details.Name, _io));
    }
}
