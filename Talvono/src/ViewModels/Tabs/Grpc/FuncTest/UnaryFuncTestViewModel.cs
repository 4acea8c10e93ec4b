/*
 * Functional test tab for a unary gRPC method, joining a request editor, an actual-response view
 * and an expected-response view to the shared functional test base. Init loads a saved test file
 * into those editors and into the details and validation sections. OnStart reads the request,
 * builds the test parameters from the current editor state, runs the unary test feature, shows the
 * actual response and passes the result to TestResults. GetTestParams is also used by
 * GetRequestContent to export the test as JSON. Stopping cancels the request editor's cancellation
 * source, whose presence also decides CanStop.
 */
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Dynamic;
using Talvono.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

public sealed class UnaryFuncTestViewModel : BaseFuncTestViewModel<UnaryReqViewModel, UnaryRespViewModel>
{
    private bool _showTreeEditor = true;

    /// <summary>
    /// The base receives the actual-response view model before the expected-response one; both are
    /// built for the same method.
    /// </summary>
    public UnaryFuncTestViewModel(MethodInfo method, string testFile, ClientGroup cg) : base(method,
        new UnaryReqViewModel(method, true, null, "request"),
        new UnaryRespViewModel(method, "actual response"),
        new UnaryRespViewModel(method, "expected response"),
        testFile,
        cg)
    {
        // Validation rule editors read the expected response through GetExpectedResponse as JSON.
        // TestInfo lists the details, request and validations sections in that order.
        Validations = new ValidationsViewModel(method, GetExpectedResponse);
        TestInfo = [Details, Request, Validations];
    }

    /// <summary>
    /// True only while the request editor holds a cancellation source. OnStart raises this before
    /// the call and again after it ends.
    /// </summary>
    public bool CanStop => _clientReqViewModel.RequestEditor.CtsReq != null;

    /// <summary>
    /// Pushes the tree-editor toggle to all three editors so the request and both responses always
    /// share the same editing mode.
    /// </summary>
    public bool IsShowingRequestTreeEditor
    {
        get => _showTreeEditor;
        set
        {
            this.RaiseAndSetIfChanged(ref _showTreeEditor, value);
            _clientReqViewModel.IsShowingRequestTreeEditor = value;
            _clientRespViewModel.IsShowingResponseTreeEditor = value;
            _expectedClientRespViewModel.IsShowingResponseTreeEditor = value;
        }
    }

    /// <summary>
    /// Returns an empty string when the expected response cannot be read, so rule editors get text
    /// rather than nothing.
    /// </summary>
    private string GetExpectedResponse()
    {
        var (ok, expResp) = _expectedClientRespViewModel.GetResponse();
        return ok ? expResp.jsonSerialize() : "";
    }

    /// <summary>
    /// Copies the current actual response into the expected response; if the actual response cannot
    /// be read, the expected one is left unchanged.
    /// </summary>
    protected override void OnPromote()
    {
        var (ok, response) = _clientRespViewModel.ResponseEditor.GetResponse();
        if (ok) _expectedClientRespViewModel.Show(response);
    }

    protected override async Task OnStart()
    {
        // IsBusy is set before the try so the finally block always clears it, ends the request and
        // refreshes CanStop, even on an early return or an exception.
        IsBusy = true;
        try
        {
            // Resets the actual response before the run so output from a previous run is not
            // shown.
            _clientRespViewModel.Init();

            var (parsed, methodParams) = _clientReqViewModel.GetMethodParameters();

            if (parsed)
            {
                this.RaisePropertyChanged(nameof(CanStop));
                var cfg = Client.Config.Value;

                var testData = GetTestParams();
                // GetTestParams has already logged the error when it returns null.
                if (testData is null) return;

                var (result, ctx) = await new CallFuncTestUnaryFeature(testData, methodParams, cfg, Io).Run();
                Io.Log.Info("Elapsed " + Core.Utils.printTimeSpan(ctx.Elapsed.Value));
                var (_, response, _) = result.Response.OkayOrFailed();
                _clientRespViewModel.Show(response);
                TestResponsesAndResultsIndex = 1;
                TestResults.Init(result);
            }
        }
        finally
        {
            IsBusy = false;
            _clientReqViewModel.RequestEditor.EndRequest();
            this.RaisePropertyChanged(nameof(CanStop));
        }
    }

    protected override void OnStop()
    {
        // The null-forgiving access relies on CanStop having confirmed that the cancellation
        // source exists.
        if (CanStop) _clientReqViewModel.RequestEditor.CtsReq!.Cancel();
    }

    /// <summary>
    /// Builds the test description from the current UI state. Returns null after logging the error
    /// when the export instance for the request cannot be created.
    /// </summary>
    private FuncTestDataParams GetTestParams()
    {
        var settings = new FuncTestSettings("");
        var details = Details.GetFuncTestDetails();
        var validationRules = Validations.GetValidations();
        // The success flag is discarded, so whatever value the editor returns is used as the
        // expected response.
        var (_, expectedResponse) = _expectedClientRespViewModel.ResponseEditor.GetResponse();
        // When the editor has no response type, a response class is emitted for the method and its
        // ResultValue is used.
        var respType = _expectedClientRespViewModel.ResponseEditor.ResponseType ??
                       DynamicTypes.emitResponseClassForMethod(Method, false).ResultValue;
        var status = TestStatus;
        var method = Method;

        // Parses the request parameters again here and ignores the parse flag.
        var methodParams = _clientReqViewModel.GetMethodParameters().Item2;
        var export = new ExportRequestFeature(method, methodParams, null);
        var exportInstanceResult = export.GetExportInstance();
        if (exportInstanceResult.IsOk)
        {
            var (exportInstance, exportType) = exportInstanceResult.ResultValue;
            var funcValidations = new FuncTestValidations(Validations.CanCompareResponses, validationRules);
            return new FuncTestDataParams(details, method, exportType, expectedResponse, respType, settings,
                funcValidations, status, exportInstance);
        }

        Io.Log.Error(exportInstanceResult.ErrorValue);
        return null;
    }

    /// <summary>
    /// Returns an empty string when the test parameters cannot be built.
    /// </summary>
    public override string GetRequestContent()
    {
        var testInfo = GetTestParams();
        if (testInfo is not null)
        {
            return new ExportFuncTestFeature(Io, "", testInfo, Client.Path).ExportToJson();
        }

        return "";
    }

    /// <summary>
    /// Loads the test file for this method. Saved request parameters are used when there are any;
    /// otherwise the request editor starts with its defaults.
    /// </summary>
    public override void Init()
    {
        var result = new ImportFuncTestFeature(Io, TestFile, Method).Import();

        if (result.MethodParams.Any())
            _clientReqViewModel.Init(result.MethodParams);
        else
            _clientReqViewModel.Init();

        // The expected-response editor is always reset, and the imported response is shown only
        // when the file contains one.
        if (result.ExpectedResponse is not null)
        {
            _expectedClientRespViewModel.Init();
            _expectedClientRespViewModel.Show(result.ExpectedResponse);
        }
        else
        {
            _expectedClientRespViewModel.Init();
        }

        Details.Init(result.TestData.Details, Client, result.MethodName);
        // Response stream rules are hidden, since false is passed for showing them.
        Validations.Init(result.TestData.Validations, false);
        _clientRespViewModel.Init();
    }

    /// <summary>
    /// Disposes the base first, then the three editors this class created.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _clientReqViewModel.Dispose();
        _expectedClientRespViewModel.Dispose();
        _clientRespViewModel.Dispose();
    }
}
