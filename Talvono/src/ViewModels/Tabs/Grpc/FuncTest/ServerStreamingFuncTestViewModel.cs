/*
 * Runs a functional test of a server-streaming method and shows it. Init fills the request, the
 * expected stream, the details and the rules from the test file. OnStart clears the actual
 * response, calls the method with the edited request, shows the call and its stream, and hands the
 * result to the test results. GetTestParams builds the test from the edited request and the
 * expected messages; both the export and the run use it.
 */
using System.Collections;
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// A functional test of a server-streaming method: the responses of the stream are read to its end,
/// then checked by the rules and against the expected responses.
/// </summary>
public sealed class ServerStreamingFuncTestViewModel
    : BaseFuncTestViewModel<ServerStreamingReqViewModel, ServerStreamingRespViewModel>
{
    private bool _showTreeEditor = true;

    public ServerStreamingFuncTestViewModel(MethodInfo method, string testFile, ClientGroup cg) : base(method,
        new ServerStreamingReqViewModel(method),
        new ServerStreamingRespViewModel(method),
        new ServerStreamingRespViewModel(method),
        testFile,
        cg)
    {
        // The response getter returns "", so a rule aimed at the response is tried on {"Response":
        // null}. Rules aimed at the stream read the expected messages as they are when the test
        // runs.
        Validations = new ValidationsViewModel(method, () => "", () => StreamJson(_expectedClientRespViewModel));
        TestInfo = [Details, Request, Validations];
    }

    /// <summary>
    /// Whether the request and both responses show as trees, else as JSON.
    /// </summary>
    public bool IsShowingRequestTreeEditor
    {
        get => _showTreeEditor;
        set
        {
            // One flag drives all three editors. Each response view keeps its stream editor when
            // the JSON cannot be copied across, so a view may not follow the flag.
            RaiseAndSetIfChanged(ref _showTreeEditor, value);
            _clientReqViewModel.IsShowingRequestTreeEditor = value;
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

        _expectedClientRespViewModel.Init();
        // The expected stream is shown only when the import yields a sequence; otherwise the
        // expected view stays as Init left it.
        if (result.ExpectedResponse is IEnumerable expected)
            ShowStream(_expectedClientRespViewModel, expected);

        Details.Init(result.TestData.Details, Client, result.MethodName);
        Validations.Init(result.TestData.Validations, true);
        _clientRespViewModel.Init();
    }

    public override void Dispose()
    {
        // OnStop runs before the base and the three views are disposed.
        OnStop();
        base.Dispose();
        _clientReqViewModel.Dispose();
        _expectedClientRespViewModel.Dispose();
        _clientRespViewModel.Dispose();
    }

    protected override void OnPromote() => PromoteStream(_clientRespViewModel, _expectedClientRespViewModel);

    protected override async Task OnStart()
    {
        IsBusy = true;
        try
        {
            // Clears the actual response before the run, so a failed or skipped run shows nothing
            // from the previous one.
            _clientRespViewModel.Init();
            var (parsed, methodParams) = _clientReqViewModel.GetMethodParameters();
            // An unparsed request or missing test data ends here. The finally still clears IsBusy
            // and ends the request editor's request.
            if (!parsed || GetTestParams() is not { } testData) return;

            var (result, ctx) = await new CallFuncTestServerStreamingFeature(testData, methodParams, Client.Config.Value, Io)
                .Run();
            Io.Log.Info("Elapsed " + Core.Utils.printTimeSpan(ctx.Elapsed.Value));
            _clientRespViewModel.ShowCall(result.Response);
            ShowStream(_clientRespViewModel, result.ResponseStream);
            TestResponsesAndResultsIndex = 1;
            TestResults.Init(result);
        }
        finally
        {
            IsBusy = false;
            _clientReqViewModel.RequestEditor.EndRequest();
        }
    }

    private FuncTestDataParams? GetTestParams()
    {
        var (_, expected) = _expectedClientRespViewModel.ServerStreamEditor.GetList();
        // The request's parameters are taken whether they parsed or not; only OnStart checks the
        // flag.
        return CreateTestParams(_clientReqViewModel.GetMethodParameters().parameters, null, expected, true);
    }
}
