using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Dynamic;
using Talvono.Grpc.Perf;
using Talvono.Messages;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

/// <summary>
/// A performance test of a method called with one request (unary or server streaming): its file's
/// request and settings, a run with live charts and metrics, and a stop.
/// </summary>
public abstract class RequestPerfTestViewModel<TReq> : BasePerfTestViewModel<TReq> where TReq : UnaryReqViewModel
{
    private readonly UnaryChartViewModel _unaryChart;
    private CancellationTokenSource? _perfEngineCs;

    protected RequestPerfTestViewModel(MethodInfo method, TReq clientReqViewModel, string testFile, ClientGroup cg)
        : base(method, clientReqViewModel, testFile, cg)
    {
        _unaryChart = new UnaryChartViewModel(InternalHub);
    }

    public bool IsShowingRequestTreeEditor
    {
        get => _clientReqViewModel.IsShowingRequestTreeEditor;
        set
        {
            _clientReqViewModel.IsShowingRequestTreeEditor = value;
            this.RaisePropertyChanged();
        }
    }

    protected override ViewModelBase Chart => _unaryChart;

    /// <summary>
    /// Whether the method writes a response stream.
    /// </summary>
    protected abstract bool IsServerStreaming { get; }

    /// <summary>
    /// Starts a run of testData, with the call's arguments, publishing its reports on hub.
    /// </summary>
    protected abstract Task<PerfTestPlan> Run(PerfTestDataParams testData, object[] methodParams,
        ClientConfig config, IHub hub);

    public override void Init()
    {
        base.Init();
        var r = new ImportPerfTestFeature(Io, TestFile, Method, null).Import();
        if (r.MethodParams.Any())
            _clientReqViewModel.Init(r.MethodParams);
        else
            _clientReqViewModel.Init();

        PerfInput.ShowPerfSettings(r.TestData.Settings);
        Details.Init(r.TestData.Details, Client, r.MethodName);
    }

    public override string GetRequestContent()
    {
        var (isValid, methodParams) = _clientReqViewModel.GetMethodParameters();
        var testData = isValid ? GetTestParams(methodParams) : null;
        return testData == null ? "" : new ExportPerfTestFeature(Io, "", testData, Client.Path).ExportToJson();
    }

    public override void Dispose()
    {
        _perfEngineCs?.Cancel();
        _unaryChart.Dispose();
        Results?.Metrics.Stop();
        base.Dispose();
        _clientReqViewModel.Dispose();
    }

    /// <summary>
    /// Saves the test as it is run, then runs it until its duration has passed or Stop; the charts
    /// and metrics keep the run's last report.
    /// </summary>
    protected override async Task OnStart()
    {
        if (IsBusy) return;
        var (isValid, inputParams) = _clientReqViewModel.GetMethodParameters();
        var testData = isValid ? GetTestParams(inputParams) : null;
        if (testData == null) return;

        IsBusy = true;
        try
        {
            Io.File.WriteAllText(TestFile, new ExportPerfTestFeature(Io, "", testData, Client.Path).ExportToJson());
            var hub = Hub.createHub();
            _unaryChart.Stop();
            Results.Metrics.Stop();
            _unaryChart.Start(hub);
            Results.Metrics.Start(hub);
            Io.Log.Pause("PerfTest-" + Details.Name);
            GlobalHub.publish(new PerfTestProgressMessage(false));

            var plan = await Run(testData, inputParams, Client.Config.Value, hub);
            _perfEngineCs = plan.CancelSource;
            await plan.RunTask;
        }
        finally
        {
            GlobalHub.publish(new PerfTestProgressMessage(IsDone: true));
            Io.Log.Resume();
            _perfEngineCs?.Dispose();
            _perfEngineCs = null;
            _clientReqViewModel.RequestEditor.EndRequest();
            IsBusy = false;
        }
    }

    /// <summary>
    /// Ends the run early; its last report still comes.
    /// </summary>
    protected override Task OnStop()
    {
        _perfEngineCs?.Cancel();
        return Task.CompletedTask;
    }

    private PerfTestDataParams? GetTestParams(object[] methodParams)
    {
        var instance = new ExportRequestFeature(Method, methodParams, null).GetExportInstance();
        if (instance.IsError)
        {
            Io.Log.Error(instance.ErrorValue);
            return null;
        }

        var respType = DynamicTypes.emitResponseClassForMethod(Method, IsServerStreaming);
        if (respType.IsError)
        {
            Io.Log.Error(respType.ErrorValue);
            return null;
        }

        var (exportInstance, reqType) = instance.ResultValue;
        return new PerfTestDataParams(Details.GetPerfTestDetails(), Method, reqType, respType.ResultValue,
            PerfInput.GetPerfSettings(), TestStatus, exportInstance, []);
    }
}
