/*
 * Runs one client-streaming functional test and times it. Run takes a timestamp, awaits
 * FuncTestRun.clientStreaming with the stored requests, and passes the start time, the call's
 * response and the test's name to FuncTestRunContext.After. Nothing is caught, so failures reach
 * the caller.
 */
using System.Collections;
using System.Diagnostics;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.FuncTest;

namespace Talvono.Features;

/// <summary>
/// Runs a client-streaming functional test against the client's server, writing requestStream.
/// requestStream: a list of the method's request messages.
/// </summary>
public class CallFuncTestClientStreamingFeature
{
    private readonly FuncTestDataParams _testData;
    private readonly object[] _methodParams;
    private readonly object _requestStream;
    private readonly ClientConfig _config;
    private readonly IOs _io;

    public CallFuncTestClientStreamingFeature(FuncTestDataParams testData, object[] methodParams, object requestStream,
        ClientConfig config, IOs io)
    {
        _testData = testData;
        _methodParams = methodParams;
        _requestStream = requestStream;
        _config = config;
        _io = io;
    }

    public async Task<(FuncTestResultClientStreaming result, FuncTestRunContext ctx)> Run()
    {
        // The timestamp is taken before the call, so the measured time covers writing the whole
        // stream.
        var started = Stopwatch.GetTimestamp();
        // The cast throws InvalidCastException when requestStream is not enumerable. A null
        // requestStream passes the cast as null.
        var result = await FuncTestRun.clientStreaming(_testData, _methodParams, (IEnumerable)_requestStream, _config);
        return (result, FuncTestRunContext.After(started, result.Response, _testData.Details.Name, _io));
    }
}
