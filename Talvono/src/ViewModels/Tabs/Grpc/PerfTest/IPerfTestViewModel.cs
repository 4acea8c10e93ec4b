using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

/// <summary>
/// A set of charts that follows the reports a run publishes on its hub.
/// </summary>
public interface IPerfTestViewModel : IDisposable
{
    void Start(IHub hub);

    void Stop();
}
