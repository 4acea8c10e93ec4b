using System.Reactive.Concurrency;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Messages;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

/// <summary>
/// The charts of a run: the time charts for constant and burst load, with the charts against
/// virtual users added for incremental load, as the load type chosen on the test's hub says.
/// </summary>
public class UnaryChartViewModel : ViewModelBase
{
    private readonly PerfTestDefaultViewModel _default = new();
    private readonly PerfTestIncrementalViewModel _incremental = new();
    private IPerfTestViewModel _current;
    private IHub? _runHub;

    public UnaryChartViewModel(IHub internalHub)
    {
        _current = _default;
        internalHub.Subscribe<PerfTestLoadTypeMessage>(
                m => RxApp.MainThreadScheduler.Schedule(() => Exec(() => Show(m.IsIncrementalLoadSelected))))
            .Then(MarkForCleanup);
    }

    /// <summary>
    /// All charts share this lock while they draw and take points.
    /// </summary>
    public static object Sync { get; } = new();

    public IPerfTestViewModel Current
    {
        get => _current;
        private set => RaiseAndSetIfChanged(ref _current, value);
    }

    /// <summary>
    /// The charts follow the run publishing on hub.
    /// </summary>
    public void Start(IHub hub)
    {
        _runHub = hub;
        Current.Start(hub);
    }

    public void Stop()
    {
        _runHub = null;
        Current.Stop();
    }

    public override void Dispose()
    {
        Stop();
        _default.Dispose();
        _incremental.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Shows the charts for incremental load, or the others; a run going on moves to the shown ones.
    /// </summary>
    private void Show(bool incremental)
    {
        IPerfTestViewModel next = incremental ? _incremental : _default;
        if (next == Current)
        {
            return;
        }

        Current.Stop();
        if (_runHub != null)
        {
            next.Start(_runHub);
        }

        Current = next;
    }
}
