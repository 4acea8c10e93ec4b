using System.Reflection;
using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.Tabs.Grpc.PerfTest;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a performance test file, where the test is edited and run.
/// </summary>
public sealed class PerfTestTabViewModel : ViewModelBase, ITabViewModel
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
        CloseCommand = CreateCommand(() => GlobalHub.publish(new CloseTabMessage(this)));
        CloseAllOthersCommand = CreateCommand(() => GlobalHub.publish(new CloseAllOtherTabsMessage(this)));
        CloseAllCommand = CreateCommand(() => GlobalHub.publish(new CloseAllTabsMessage()));
        OpenInWindowCommand = CreateCommand(OpenInWindow);
        ClientMethod.SubscribeTo(x => x.IsBusy, vm => IsBusy = vm.IsBusy);
    }

    public PerfTestHostViewModel ClientMethod { get; }

    public string Title { get; }

    public string SubTitle { get; }

    /// <summary>
    /// The test file: one tab per test.
    /// </summary>
    public string Id { get; }

    public bool HasIcon => false;

    public Geometry? Icon => null;

    public ICommand CloseCommand { get; }

    public ICommand CloseAllOthersCommand { get; }

    public ICommand CloseAllCommand { get; }

    public ICommand OpenInWindowCommand { get; }

    public override void Dispose()
    {
        ClientMethod.Dispose();
        base.Dispose();
    }

    private void OpenInWindow()
    {
        GlobalHub.publish(new RemoveTabMessage(this));
        GlobalHub.publish(new OpenChildWindowMessage(this));
    }
}
