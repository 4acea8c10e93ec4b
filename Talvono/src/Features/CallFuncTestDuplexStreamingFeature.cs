using System.Collections;
using System.Diagnostics;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.FuncTest;

namespace Talvono.Features;

/// <summary>
/// Runs a duplex functional test against the client's server, writing requestStream while reading the
/// responses to their end. requestStream: a list of the method's request messages.
/// </summary>
public class CallFuncTestDuplexStreamingFeature
{
    private readonly FuncTestDataParams _testData;
    private readonly object[] _methodParams;
    private readonly object _requestStream;
    private readonly ClientConfig _config;
    private readonly IOs _io;

    public CallFuncTestDuplexStreamingFeature(FuncTestDataParams testData, object[] methodParams, object requestStream,
        ClientConfig config, IOs io)
    {
        _testData = testData;
        _methodParams = methodParams;
        _requestStream = requestStream;
        _config = config;
        _io = io;
    }

    public async Task<(FuncTestResultDuplexStreaming result, FuncTestRunContext ctx)> Run()
    {
        var started = Stopwatch.GetTimestamp();
        var result = await FuncTestRun.duplexStreaming(_testData, _methodParams, (IEnumerable)_requestStream, _config);
        return (result, FuncTestRunContext.After(started, result.Response, _testData.Details.Name, _io));
    }
}
