/*
 * Runs a client-streaming performance test. OnStart validates the method parameters and builds
 * PerfTestDataParams from the edited request stream: an export instance, a response type emitted
 * at runtime, and the request list. It then creates a fresh hub that feeds the chart and metrics,
 * pauses logging, and awaits the run. Its finally block always publishes completion, resumes
 * logging and executes StopCommand, which cancels the run and tears it down. Init fills the
 * editor, settings and details from the saved test file. GetRequestContent exports the same
 * parameters as JSON.
 */
using System.Collections;
using System.Reactive;
using System.Reflection;
using ReactiveUI;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Messages;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc.Dynamic;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public sealed class ClientStreamingPerfTestViewModel : BasePerfTestViewModel<ClientStreamingReqViewModel>
{
    private readonly UnaryChartViewModel _unaryChart;
    private CancellationTokenSource? _perfEngineCs;
    /// <summary>
    /// Starts as true. The setter mirrors each assignment to the request view model, even when the
    /// value is unchanged.
    /// </summary>
    private bool _showTreeEditor = true;

    public ClientStreamingPerfTestViewModel(MethodInfo method, string testFile, ClientGroup cg)
        : base(method, new ClientStreamingReqViewModel(method, true) { IsPerfTest = true }, testFile, cg)
    {
        _unaryChart = new UnaryChartViewModel(InternalHub);
    }

    public bool IsShowingRequestTreeEditor
    {
        get => _showTreeEditor;
        set
        {
            this.RaiseAndSetIfChanged(ref _showTreeEditor, value);
            _clientReqViewModel.IsShowingRequestTreeEditor = value;
        }
    }

    /// <summary>
    /// True while the request editor holds a request cancellation source. It is re-raised in
    /// OnStart once the parameters validate.
    /// </summary>
    public bool CanStop => _clientReqViewModel.RequestEditor.CtsReq != null;

    protected override ViewModelBase Chart => _unaryChart;

    private PerfTestDataParams? GetTestParams()
    {
        var perfSettings = PerfInput.GetPerfSettings();
        var details = Details.GetPerfTestDetails();
        var status = TestStatus;
        var method = Method;
        var methodParams = _clientReqViewModel.GetMethodParameters().Item2;

        // An invalid stream yields null. OnStart treats null as an abort, and GetRequestContent
        // treats it as empty content.
        var (valid, requests) = _clientReqViewModel.ClientStreamEditor.GetList();
        if (!valid)
        {
            Io.Log.Warn("Request stream is invalid. Unable to create perf test input ");
            return null;
        }

        var instance = new ExportRequestFeature(method, methodParams, requests).GetExportInstance();
        if (instance.IsOk)
        {
            var (exportInstance, reqType) = instance.ResultValue;
            var respType = DynamicTypes.emitResponseClassForMethod(Method, false);
            if (respType.IsError)
            {
                Io.Log.Error(respType.ErrorValue);
                return null;
            }

            var requestList = new List<object>();

            // The requests are only known as an object of a runtime type, so they are enumerated
            // non-generically and copied into a List<object>.
            foreach (var r in (IEnumerable)requests)
                requestList.Add(r);

            return new PerfTestDataParams
            (
                details,
                method,
                reqType,
                respType.ResultValue,
                perfSettings,
                status,
                exportInstance,
                requestList
            );
        }

        // Reached only when the export instance could not be built. Null signals failure to both
        // callers.
        Io.Log.Error(instance.ErrorValue);
        return 
            null;
    }

    protected override async Task OnStop()
    {
        // Cancellation is only requested once, and only of a run that has handed over its source;
        // the teardown below runs either way.
        if (_perfEngineCs is { IsCancellationRequested: false })
            await _perfEngineCs.CancelAsync();

        _perfEngineCs?.Dispose();
        _unaryChart.Stop();
        Results.Metrics.Stop();
        _perfEngineCs = null;
        _clientReqViewModel.RequestEditor.EndRequest();
        await Task.Yield();
    }

    protected override async Task OnStart()
    {
        try
        {
            IsBusy = true;
            var (isValid, inputParams) = _clientReqViewModel.GetMethodParameters();
            if (isValid)
            {
                this.RaisePropertyChanged(nameof(CanStop));
                var clientConfig = Client.Config.Value;
                var testData = GetTestParams();
                // Returning here still runs the finally block, so StopCommand executes even though
                // no run started.
                if (testData == null) return;
                // A new hub per run means the chart and metrics subscribe only to this run's
                // messages.
                var hub = Hub.createHub();
                _unaryChart.Start(hub);
                Results.Metrics.Start(hub);
                // Logging stays paused under a name tied to the test for the whole run. The
                // finally block resumes it.
                Io.Log.Pause("PerfTest-" + Details.Name);

                GlobalHub.publish(new PerfTestProgressMessage(false));

                var requestFeature = new CallPerfTestClientStreamingFeature(testData, inputParams, clientConfig, Io, hub);
                var plan = await requestFeature.Run();
                // The cancel source is stored before awaiting RunTask, so OnStop can cancel the
                // run while it is still executing.
                _perfEngineCs = plan.CancelSource;

                await plan.RunTask;
            }
        }
        finally
        {
            GlobalHub.publish(new PerfTestProgressMessage(IsDone: true));
            Io.Log.Resume();
            IsBusy = false;
            // StopCommand runs on every exit path, including invalid parameters and exceptions. It
            // unsubscribes the chart and metrics and ends the editor's request.
            StopCommand.Execute(Unit.Default);
        }
    }

    public override void Dispose()
    {
        OnStop();
        base.Dispose();
        _clientReqViewModel.Dispose();
    }

    public override string GetRequestContent()
    {
        var testData = GetTestParams();
        if (testData != null)
        {
            return new ExportPerfTestFeature(Io, "", testData, Client.Path).ExportToJson();
        }

        return "";
    }

    public override void Init()
    {
        base.Init();
        // Creates an empty instance of the stream editor's list type for the importer to read the
        // saved request stream into.
        var req = Activator.CreateInstance(_clientReqViewModel.ClientStreamEditor.ListType);
        ImportPerfTestFeature.PerfTestImportResult r = new ImportPerfTestFeature(Io, TestFile, Method, req).Import();

        // With imported method parameters the editor is initialized from them, otherwise it uses
        // its defaults. Perf settings and details are applied in both cases.
        if (r.MethodParams.Any())
        {
            _clientReqViewModel.Init(r.MethodParams);
            if (r.RequestStream != null)
                _clientReqViewModel.ClientStreamEditor.Show(r.RequestStream);
            else
                Io.Log.Warn("Client stream input list is empty");
        }
        else
            _clientReqViewModel.Init();

        PerfInput.ShowPerfSettings(r.TestData.Settings);
        Details.Init(r.TestData.Details, Client, r.MethodName);
    }
}
