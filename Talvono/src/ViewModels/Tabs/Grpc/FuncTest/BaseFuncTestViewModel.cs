using System.Collections;
using System.Reactive.Linq;
using System.Reflection;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.MessageProject;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Dynamic;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// A functional test of a method: its details, request and rules on one side; the actual response
/// beside the expected one, and the results of the last run, on the other. A run saves the test.
/// </summary>
public abstract class BaseFuncTestViewModel<TReq, TResp> : ViewModelBase
    where TReq : UnaryReqViewModel where TResp : ViewModelBase
{
    protected readonly TReq _clientReqViewModel;
    protected readonly TResp _clientRespViewModel;
    protected readonly TResp _expectedClientRespViewModel;

    private ClientGroup _client;
    private int _testResponsesAndResultsIndex;
    private FuncTestStatus _testStatus;

    protected BaseFuncTestViewModel(MethodInfo method, TReq req, TResp actual, TResp expected, string testFile,
        ClientGroup cg)
    {
        Method = method;
        TestFile = testFile;
        _client = cg;
        _clientReqViewModel = req;
        _clientRespViewModel = actual;
        _expectedClientRespViewModel = expected;
        Details = new DetailsViewModel();
        TestResults = new TestResultsViewModel();
        ResponseItems = [new ActualVsExpectedResponseViewModel(actual, expected), TestResults];
        _testStatus = SavedStatus(testFile);

        StartCommand = CreateCommand(Run);
        StopCommand = CreateCommand(OnStop);
        SetExpectedResponseCommand = CreateCommand(OnPromote);

        TestResults.WhenAnyValue(r => r.OverallStatus).Skip(1).Subscribe(s => TestStatus = s).Then(MarkForCleanup);
        GlobalHub.subscribe<MsgClientUpdated>(OnClientUpdated).Then(MarkForCleanup);
    }

    public MethodInfo Method { get; }

    /// <summary>
    /// Set anew when the file is renamed or moved.
    /// </summary>
    public string TestFile { get; set; }

    public ClientGroup Client
    {
        get => _client;
        private set
        {
            RaiseAndSetIfChanged(ref _client, value);
            this.RaisePropertyChanged(nameof(CanRun));
        }
    }

    public DetailsViewModel Details { get; }

    /// <summary>
    /// The request editor.
    /// </summary>
    public ViewModelBase Request => _clientReqViewModel;

    /// <summary>
    /// The rules; set by each kind of test.
    /// </summary>
    public ValidationsViewModel Validations { get; protected set; }

    public string[] RequestHeaders { get; } = ["Info", "Request", "Validations"];

    /// <summary>
    /// The sections under RequestHeaders, in their order; set by each kind of test.
    /// </summary>
    public ViewModelBase[] TestInfo { get; protected set; }

    public string[] ResponseHeaders { get; } = ["Response", "Results"];

    /// <summary>
    /// The actual and expected responses, then the results.
    /// </summary>
    public ViewModelBase[] ResponseItems { get; }

    public TestResultsViewModel TestResults { get; }

    /// <summary>
    /// The section shown under ResponseHeaders: 1 shows the results.
    /// </summary>
    public int TestResponsesAndResultsIndex
    {
        get => _testResponsesAndResultsIndex;
        set => RaiseAndSetIfChanged(ref _testResponsesAndResultsIndex, value);
    }

    /// <summary>
    /// The status of the last run: the saved one until the test runs.
    /// </summary>
    public FuncTestStatus TestStatus
    {
        get => _testStatus;
        protected set => RaiseAndSetIfChanged(ref _testStatus, value);
    }

    /// <summary>
    /// Whether the client has a config (the server to call).
    /// </summary>
    public bool CanRun => FSharpOption<ClientConfig>.get_IsSome(Client.Config);

    public ICommand StartCommand { get; }

    public ICommand StopCommand { get; }

    /// <summary>
    /// Copies the actual response into the expected one.
    /// </summary>
    public ICommand SetExpectedResponseCommand { get; }

    /// <summary>
    /// Writes the test as it is edited, with the status of its last run, to its file; nothing when
    /// the file is gone (deleted or renamed) or the test does not export.
    /// </summary>
    public void Save()
    {
        if (!Io.File.Exists(TestFile))
        {
            return;
        }

        var content = GetRequestContent();
        if (content != "")
        {
            Io.File.WriteAllText(TestFile, content);
        }
    }

    /// <summary>
    /// The file's text of the test as it is edited; "" when it does not export.
    /// </summary>
    public abstract string GetRequestContent();

    /// <summary>
    /// Shows the test as its file holds it.
    /// </summary>
    public abstract void Init();

    public override void Dispose()
    {
        Validations?.Dispose();
        TestResults.Dispose();
        Details.Dispose();
        base.Dispose();
    }

    protected virtual void OnPromote()
    {
    }

    protected abstract Task OnStart();

    /// <summary>
    /// Cancels the running call.
    /// </summary>
    protected virtual void OnStop() => _clientReqViewModel.RequestEditor.CtsReq?.Cancel();

    /// <summary>
    /// The test as it is edited, for a run or the file; null (the reason logged) when its request does
    /// not export.
    /// </summary>
    protected FuncTestDataParams? CreateTestParams(object[] methodParams, object? requestStream,
        object? expectedResponse, bool responseStream)
    {
        var export = new ExportRequestFeature(Method, methodParams, requestStream).GetExportInstance();
        if (export.IsError)
        {
            Io.Log.Error(export.ErrorValue);
            return null;
        }

        var (instance, type) = export.ResultValue;
        return new FuncTestDataParams(Details.GetFuncTestDetails(), Method, type, expectedResponse,
            DynamicTypes.emitResponseClassForMethod(Method, responseStream).ResultValue, new FuncTestSettings(""),
            new FuncTestValidations(Validations.CanCompareResponses, Validations.GetValidations()), TestStatus,
            instance);
    }

    protected string ExportTest(FuncTestDataParams? test) =>
        test is null ? "" : new ExportFuncTestFeature(Io, "", test, Client.Path).ExportToJson();

    /// <summary>
    /// Shows items (the messages of a stream) in a response stream editor, as a read shows them.
    /// </summary>
    protected static void ShowStream(ServerStreamingRespViewModel resp, IEnumerable items)
    {
        resp.Read(Items(items)).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Shows the responses actual holds in expected, in place of its own; nothing when they do not read.
    /// </summary>
    protected static void PromoteStream(ServerStreamingRespViewModel actual, ServerStreamingRespViewModel expected)
    {
        var (valid, responses) = actual.ServerStreamEditor.GetList();
        if (!valid) return;
        expected.Init();
        ShowStream(expected, (IEnumerable)responses);
    }

    /// <summary>
    /// The responses resp holds, as JSON; "" when they do not read.
    /// </summary>
    protected static string StreamJson(ServerStreamingRespViewModel resp)
    {
        var (valid, responses) = resp.ServerStreamEditor.GetList();
        return valid ? responses.jsonSerialize() : "";
    }

    private static async IAsyncEnumerable<object?> Items(IEnumerable items)
    {
        foreach (var item in items)
        {
            yield return item;
        }
    }

    private async Task Run()
    {
        await OnStart();
        Save();
    }

    private void OnClientUpdated(MsgClientUpdated msg)
    {
        if (msg.Client.Path == Client.Path)
        {
            Client = msg.Client;
        }
    }

    /// <summary>
    /// The status of the test file's last run; Draft when it has none.
    /// </summary>
    private FuncTestStatus SavedStatus(string testFile)
    {
        try
        {
            var read = Instance.jsonSelectObject<string>("$.Status", Io.File.ReadAllText(testFile));
            return read.IsOk && Enum.TryParse<FuncTestStatus>(read.ResultValue, out var status)
                ? status
                : FuncTestStatus.Draft;
        }
        catch (Exception)
        {
            return FuncTestStatus.Draft;
        }
    }
}
