/*
 * Runs a functional test of a client-streaming method and keeps it in step with its file. Init
 * reads the file into the arguments, the message list, the expected response, the details and the
 * rules; OnStart reads the edited arguments and messages, builds the test with GetTestParams, runs
 * it with the client's config, then shows the actual response and switches to the results. After
 * each run the base class saves the test through GetRequestContent, which exports the same params.
 * The rules and the file both take the expected response from the expected editor.
 */
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// A functional test of a client-streaming method: the messages of the request stream are written,
/// then the response is checked by the rules and against the expected response.
/// </summary>
public sealed class ClientStreamingFuncTestViewModel : BaseFuncTestViewModel<ClientStreamingReqViewModel, UnaryRespViewModel>
{
    private bool _showTreeEditor = true;

    /// <summary>
    /// IsPerfTest hides the hint to start a call, because the run writes the messages itself rather
    /// than through the request's Write.
    /// </summary>
    public ClientStreamingFuncTestViewModel(MethodInfo method, string testFile, ClientGroup cg) : base(method,
        new ClientStreamingReqViewModel(method, true) { IsPerfTest = true },
        new UnaryRespViewModel(method, "actual response"),
        new UnaryRespViewModel(method, "expected response"),
        testFile,
        cg)
    {
        // The rules ask GetExpectedResponse each time they need it, so they see later edits to the
        // expected editor.
        Validations = new ValidationsViewModel(method, GetExpectedResponse);
        // Same order as RequestHeaders: Info, Request, Validations.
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
            // The message editor switches only when its current content reads, so it can stay on
            // the old view while the others switch.
            _clientReqViewModel.IsShowingClientStreamTree = value;
            _clientRespViewModel.IsShowingResponseTreeEditor = value;
            _expectedClientRespViewModel.IsShowingResponseTreeEditor = value;
        }
    }

    public override string GetRequestContent() => ExportTest(GetTestParams());

    public override void Init()
    {
        var result = new ImportFuncTestFeature(Io, TestFile, Method).Import();
        // With no saved arguments, the request falls back to its own Init.
        if (result.MethodParams.Any())
            _clientReqViewModel.Init(result.MethodParams);
        else
            _clientReqViewModel.Init();

        if (result.RequestStream is not null)
            _clientReqViewModel.ClientStreamEditor.Show(result.RequestStream);

        // Cleared first, so that a file with no expected response shows none rather than the one
        // shown before.
        _expectedClientRespViewModel.Init();
        if (result.ExpectedResponse is not null)
            _expectedClientRespViewModel.Show(result.ExpectedResponse);

        Details.Init(result.TestData.Details, Client, result.MethodName);
        Validations.Init(result.TestData.Validations, false);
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

    protected override void OnPromote()
    {
        var (ok, response) = _clientRespViewModel.GetResponse();
        if (ok) _expectedClientRespViewModel.Show(response);
    }

    protected override async Task OnStart()
    {
        IsBusy = true;
        try
        {
            _clientRespViewModel.Init();
            var (parsed, methodParams) = _clientReqViewModel.GetMethodParameters();
            var (valid, requestStream) = _clientReqViewModel.ClientStreamEditor.GetList();
            // Unreadable arguments, an unreadable message list or a test that does not export all
            // end the run without a call; the finally block still runs. GetTestParams reads the
            // arguments and messages again.
            if (!parsed || !valid || GetTestParams() is not { } testData) return;

            var (result, ctx) = await new CallFuncTestClientStreamingFeature(testData, methodParams, requestStream,
                Client.Config.Value, Io).Run();
            Io.Log.Info("Elapsed " + Core.Utils.printTimeSpan(ctx.Elapsed.Value));
            // The response is shown from either outcome; the other parts of the triple are not
            // used here.
            var (_, response, _) = result.Response.OkayOrFailed();
            _clientRespViewModel.Show(response);
            // 1 selects the Results section.
            TestResponsesAndResultsIndex = 1;
            TestResults.Init(result);
        }
        finally
        {
            IsBusy = false;
            // Runs on every path, including the early return, so the request's cancel source ends
            // with the run.
            _clientReqViewModel.RequestEditor.EndRequest();
        }
    }

    private string GetExpectedResponse()
    {
        var (ok, expected) = _expectedClientRespViewModel.GetResponse();
        return ok ? expected.jsonSerialize() : "";
    }

    private FuncTestDataParams? GetTestParams()
    {
        // The valid flags are ignored: what the editors return is passed on even when it does not
        // read, and only a failed export of the request makes the result null. false: the response
        // is a single message.
        var (_, expected) = _expectedClientRespViewModel.GetResponse();
        var (_, requestStream) = _clientReqViewModel.ClientStreamEditor.GetList();
        return CreateTestParams(_clientReqViewModel.GetMethodParameters().parameters, requestStream, expected, false);
    }
}
