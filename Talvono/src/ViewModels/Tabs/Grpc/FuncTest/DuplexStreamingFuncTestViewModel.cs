/*
 * Runs a functional test of a duplex method, shaped like the client-streaming test but with a
 * stream on both sides. Actual and expected responses are stream editors: Init shows the saved
 * expected list through ShowStream, OnStart shows the call's headers and status and then each
 * message that came back, and promotion copies the actual list into the expected one.
 * GetTestParams exports the expected list with a response stream, both for the run and for the
 * file the base class saves after each run.
 */
using System.Collections;
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// A functional test of a duplex method: the messages of the request stream are written while the
/// responses are read to the end of their stream, then checked by the rules and against the expected
/// responses.
/// </summary>
public sealed class DuplexStreamingFuncTestViewModel
    : BaseFuncTestViewModel<ClientStreamingReqViewModel, ServerStreamingRespViewModel>
{
    private bool _showTreeEditor = true;

    public DuplexStreamingFuncTestViewModel(MethodInfo method, string testFile, ClientGroup cg) : base(method,
        new ClientStreamingReqViewModel(method, true) { IsPerfTest = true },
        new ServerStreamingRespViewModel(method),
        new ServerStreamingRespViewModel(method),
        testFile,
        cg)
    {
        // The first function gives the rules no single expected response; the second gives the
        // expected list as JSON, "" when it does not read, and is asked each time so later edits
        // count.
        Validations = new ValidationsViewModel(method, () => "", () => StreamJson(_expectedClientRespViewModel));
        TestInfo = [Details, Request, Validations];
    }

    /// <summary>
    /// Whether the request, its messages and both responses show as trees, else as JSON.
    /// </summary>
    public bool IsShowingRequestTreeEditor
    {
        get => _showTreeEditor;
        set
        {
            RaiseAndSetIfChanged(ref _showTreeEditor, value);
            _clientReqViewModel.IsShowingRequestTreeEditor = value;
            _clientReqViewModel.IsShowingClientStreamTree = value;
            _clientRespViewModel.IsShowingResponseTreeEditor = value;
            _expectedClientRespViewModel.IsShowingResponseTreeEditor = value;
        }
    }

    public override string GetRequestContent() => ExportTest(GetTestParams());

    public override void Init()
    {
        var result = new ImportFuncTestFeature(Io, TestFile, Method).Import();
        if (result.MethodParams.Any())
            _clientReqViewModel.Init(result.MethodParams);
        else
            _clientReqViewModel.Init();

        if (result.RequestStream is not null)
            _clientReqViewModel.ClientStreamEditor.Show(result.RequestStream);

        _expectedClientRespViewModel.Init();
        // Only an enumerable expected response is shown; anything else leaves the expected editor
        // empty after its Init.
        if (result.ExpectedResponse is IEnumerable expected)
            ShowStream(_expectedClientRespViewModel, expected);

        Details.Init(result.TestData.Details, Client, result.MethodName);
        // Passes true where the client-streaming test passes false.
        Validations.Init(result.TestData.Validations, true);
        _clientRespViewModel.Init();
    }

    public override void Dispose()
    {
        // Cancels a running call before the editors it uses are disposed.
        OnStop();
        base.Dispose();
        _clientReqViewModel.Dispose();
        _expectedClientRespViewModel.Dispose();
        _clientRespViewModel.Dispose();
    }

    /// <summary>
    /// PromoteStream returns early when the actual list does not read, leaving the expected list as
    /// it was.
    /// </summary>
    protected override void OnPromote() => PromoteStream(_clientRespViewModel, _expectedClientRespViewModel);

    protected override async Task OnStart()
    {
        IsBusy = true;
        try
        {
            // Clears the actual response, so a run that ends early shows nothing from the previous
            // one.
            _clientRespViewModel.Init();
            var (parsed, methodParams) = _clientReqViewModel.GetMethodParameters();
            var (valid, requestStream) = _clientReqViewModel.ClientStreamEditor.GetList();
            // Any unreadable input or a failed export ends the run without a call; the finally
            // block still runs.
            if (!parsed || !valid || GetTestParams() is not { } testData) return;

            var (result, ctx) = await new CallFuncTestDuplexStreamingFeature(testData, methodParams, requestStream,
                Client.Config.Value, Io).Run();
            Io.Log.Info("Elapsed " + Core.Utils.printTimeSpan(ctx.Elapsed.Value));
            // Headers, trailers and status go first; ShowStream then adds the messages and blocks
            // until all are shown.
            _clientRespViewModel.ShowCall(result.Response);
            ShowStream(_clientRespViewModel, result.ResponseStream);
            // 1 selects the Results section.
            TestResponsesAndResultsIndex = 1;
            TestResults.Init(result);
        }
        finally
        {
            IsBusy = false;
            // Runs on every path, including the early return.
            _clientReqViewModel.RequestEditor.EndRequest();
        }
    }

    private FuncTestDataParams? GetTestParams()
    {
        // The valid flags are ignored, so lists that do not read are passed on as returned. true
        // asks for a response class with a stream of messages.
        var (_, expected) = _expectedClientRespViewModel.ServerStreamEditor.GetList();
        var (_, requestStream) = _clientReqViewModel.ClientStreamEditor.GetList();
        return CreateTestParams(_clientReqViewModel.GetMethodParameters().parameters, requestStream, expected, true);
    }
}
