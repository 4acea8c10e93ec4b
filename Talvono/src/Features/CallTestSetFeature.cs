using System.Collections;
using System.Diagnostics;
using Grpc.Core;
using Talvono.Core;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Grpc.Execution;
using Talvono.Grpc.FuncTest;
using MethodType = Talvono.Grpc.MethodType;

namespace Talvono.Features;

/// <summary>
/// Runs the functional tests of a test set against the client's server, one after another or all at
/// once. Stopping (the token) leaves out the tests that had not run and those it broke off, so they
/// count as not run. Given TestSetFile, the run writes its HTML report beside that file.
/// </summary>
public class CallTestSetFeature
{
    private readonly IOs _io;
    private readonly FuncTestArg[] _tests;
    private readonly bool _runSequentially;
    private readonly ClientConfig _config;
    private readonly CancellationToken _token;

    public CallTestSetFeature(IOs io, FuncTestArg[] tests, bool runSequentially, ClientConfig config,
        CancellationToken token)
    {
        _io = io;
        _tests = tests;
        _runSequentially = runSequentially;
        _config = config;
        _token = token;
    }

    /// <summary>
    /// The test set file; when set, Run writes the report into its folder.
    /// </summary>
    public string? TestSetFile { get; init; }

    /// <summary>
    /// The set's details for the report; read from TestSetFile when not given.
    /// </summary>
    public TestSetDetails? TestSet { get; init; }

    /// <summary>
    /// The report the last Run wrote; null when it wrote none.
    /// </summary>
    public string? ReportFile { get; private set; }

    /// <summary>
    /// The results of the tests that ran, in the order of the tests.
    /// </summary>
    public async Task<FuncTestResult[]> Run()
    {
        var results = new FuncTestResult?[_tests.Length];
        if (_runSequentially)
        {
            for (var i = 0; i < _tests.Length && !_token.IsCancellationRequested; i++)
                results[i] = await RunOne(_tests[i]);
        }
        else
        {
            var running = _tests.Select(RunOne).ToArray();
            for (var i = 0; i < running.Length; i++) results[i] = await running[i];
        }

        var ran = results.OfType<FuncTestResult>().ToArray();
        if (TestSetFile is { } file) WriteReport(file, ran);
        return ran;
    }

    private void WriteReport(string file, FuncTestResult[] results)
    {
        try
        {
            var details = TestSet ?? TestSetStructure.getTestSetDetails(_io, file) switch
            {
                { IsOk: true } read => read.ResultValue,
                _ => new TestSetDetails(Path.GetFileNameWithoutExtension(file), "", _runSequentially),
            };
            ReportFile = new TestSetReportFeature(_io, file, details, _config, _tests, results).Write();
            _io.Log.Info($"Report written: {ReportFile}");
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
        }
    }

    /// <summary>
    /// Null for a test that is inactive, comes after the stop, was broken off by it, or could not run.
    /// </summary>
    private async Task<FuncTestResult?> RunOne(FuncTestArg test)
    {
        if (!test.IsActive || _token.IsCancellationRequested) return null;
        if (test.MethodParams is [.., CancellationToken]) test.MethodParams[^1] = _token;
        var started = Stopwatch.GetTimestamp();
        test.OnRunning(true);
        try
        {
            var data = test.FuncTestDataParams;
            var result = GrpcMethod.getMethodType(data.Method) switch
            {
                MethodType.Unary => new FuncTestResult(test, await FuncTestRun.unary(data, test.MethodParams, _config)),
                MethodType.ServerStreaming => new FuncTestResult(test,
                    await FuncTestRun.serverStreaming(data, test.MethodParams, _config)),
                MethodType.ClientStreaming => new FuncTestResult(test,
                    await FuncTestRun.clientStreaming(data, test.MethodParams, Requests(test), _config)),
                _ => new FuncTestResult(test,
                    await FuncTestRun.duplexStreaming(data, test.MethodParams, Requests(test), _config)),
            };
            result.Elapsed = result.Call.Elapsed ?? Stopwatch.GetElapsedTime(started);
            if (_token.IsCancellationRequested && result.Call.Error?.StatusCode == StatusCode.Cancelled) return null;
            if (result.Call.Error is { } e) _io.Log.Warn($"The call of {test.Name} failed: {e.StatusCode} {e.Status.Detail}");
            return result;
        }
        catch (Exception e) when (_token.IsCancellationRequested)
        {
            _io.Log.Info($"{test.Name} was stopped: {e.Message}");
            return null;
        }
        catch (Exception e)
        {
            _io.Log.Error(new InvalidOperationException($"{test.Name} could not run: {e.Message}", e));
            return null;
        }
        finally
        {
            test.OnRunning(false);
        }
    }

    private static IEnumerable Requests(FuncTestArg test) => test.RequestStream as IEnumerable ?? Array.Empty<object>();

    /// <summary>
    /// One functional test of the set and the arguments of its call; onRunning is told when it starts
    /// (true) and ends (false).
    /// </summary>
    public class FuncTestArg(Action<bool> onRunning)
    {
        public Action<bool> OnRunning { get; } = onRunning;

        public string File { get; set; } = "";

        public string Name { get; set; } = "";

        /// <summary>
        /// The arguments of the call, its CancellationToken last: the run puts its own token there.
        /// </summary>
        public object[] MethodParams { get; set; } = [];

        public FuncTestDataParams FuncTestDataParams { get; set; }

        /// <summary>
        /// The requests a client-streaming or duplex test writes (a list of request messages).
        /// </summary>
        public object? RequestStream { get; set; }

        /// <summary>
        /// An inactive test is not run.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    /// <summary>
    /// The result of one test: of the call kind its Is* flag names.
    /// </summary>
    public class FuncTestResult
    {
        public FuncTestResult(FuncTestArg testArg, object result)
        {
            TestArg = testArg;
            Unary = result as FuncTestResultUnary;
            ServerStreaming = result as FuncTestResultServerStreaming;
            ClientStreaming = result as FuncTestResultClientStreaming;
            DuplexStreaming = result as FuncTestResultDuplexStreaming;
        }

        public FuncTestArg TestArg { get; }

        public bool IsUnary => Unary is not null;
        public FuncTestResultUnary? Unary { get; }

        public bool IsServerStreaming => ServerStreaming is not null;
        public FuncTestResultServerStreaming? ServerStreaming { get; }

        public bool IsClientStreaming => ClientStreaming is not null;
        public FuncTestResultClientStreaming? ClientStreaming { get; }

        public bool IsDuplexStreaming => DuplexStreaming is not null;
        public FuncTestResultDuplexStreaming? DuplexStreaming { get; }

        public FuncTestStatus Status =>
            Unary?.Status ?? ServerStreaming?.Status ?? ClientStreaming?.Status ?? DuplexStreaming!.Status;

        /// <summary>
        /// The call: its response or error, headers, trailers and status.
        /// </summary>
        public CallResponse Call =>
            (CallResponse?)Unary?.Response ?? (CallResponse?)ServerStreaming?.Response ??
            (CallResponse?)ClientStreaming?.Response ?? DuplexStreaming!.Response;

        public FuncTestDataParams TestData =>
            Unary?.TestData ?? ServerStreaming?.TestData ?? ClientStreaming?.TestData ?? DuplexStreaming!.TestData;

        public FuncTestValidationResult[] ValidationResult =>
            Unary?.ValidationResult ?? ServerStreaming?.ValidationResult ?? ClientStreaming?.ValidationResult ??
            DuplexStreaming!.ValidationResult;

        /// <summary>
        /// The expected versus the actual response (or response stream); null when the test does not
        /// compare them.
        /// </summary>
        public Diff? ComparisonResult =>
            (IsUnary ? Unary!.ComparisonResult :
                IsServerStreaming ? ServerStreaming!.ComparisonResult :
                IsClientStreaming ? ClientStreaming!.ComparisonResult : DuplexStreaming!.ComparisonResult).readOption();

        /// <summary>
        /// The response of a unary or client-streaming call.
        /// </summary>
        public object? Response => Unary?.Response.Response ?? ClientStreaming?.Response.Response;

        /// <summary>
        /// The responses of a server-streaming or duplex call; null for the other kinds.
        /// </summary>
        public IList? ResponseStream => ServerStreaming?.ResponseStream ?? DuplexStreaming?.ResponseStream;

        public TimeSpan Elapsed { get; internal set; }
    }
}
