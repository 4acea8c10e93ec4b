using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.Tabs.Grpc.PerfTest;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a performance test file, where the test is edited and run.
/// </summary>
public sealed class PerfTestTabViewModel : TabViewModelBase
{
    /// <summary>
    /// method: the method the test calls.
    /// </summary>
    public PerfTestTabViewModel(PerfTestFileNode node, MethodInfo method)
    {
        var root = node.FindParentNode<PerfTestRootNode>();
        // The client as it was read may not list a test added since.
        var client = root.Client with
        {
            PerfTests = [.. root.Client.PerfTests.Where(t => t.PerfTestFile != node.FullPath), new PerfTestGroup(node.FullPath)]
        };
        ClientMethod = new PerfTestHostViewModel(method, node.FullPath, client, node);
        Title = Path.GetFileNameWithoutExtension(node.FullPath);
        SubTitle = $"{client.Name}: {method.Name}";
        Id = node.FullPath;
        ClientMethod.SubscribeTo(x => x.IsBusy, vm => IsBusy = vm.IsBusy);
    }

    public PerfTestHostViewModel ClientMethod { get; }

    public override string Title { get; }

    public override string SubTitle { get; }

    /// <summary>
    /// The test file: one tab per test.
    /// </summary>
    public override string Id { get; }

    public override void Dispose()
    {
        ClientMethod.Dispose();
        base.Dispose();
    }
}
