using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs.Grpc;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a method of a client, where it is called.
/// </summary>
public sealed class MethodTabViewModel : ViewModelBase, ITabViewModel
{
    /// <summary>
    /// requestFile: the file the request comes from, null for a new request.
    /// </summary>
    public MethodTabViewModel(MethodNode node, string? requestFile = null)
    {
        var client = node.FindParentNode<ClientRootNode>().Client;
        ClientMethod = new GrpcClientMethodHostViewModel(node.MethodInfo, client);
        RequestFile = requestFile;
        Title = node.MethodInfo.Name;
        SubTitle = $"{client.Name}: {node.SubTitle}";
        Id = Path.Combine(client.Path, node.MethodInfo.Name);
        CloseCommand = CreateCommand(() => GlobalHub.publish(new CloseTabMessage(this)));
        CloseAllOthersCommand = CreateCommand(() => GlobalHub.publish(new CloseAllOtherTabsMessage(this)));
        CloseAllCommand = CreateCommand(() => GlobalHub.publish(new CloseAllTabsMessage()));
        OpenInWindowCommand = CreateCommand(OpenInWindow);
        ClientMethod.SubscribeTo(x => x.IsBusy, vm => IsBusy = vm.IsBusy);
    }

    public GrpcClientMethodHostViewModel ClientMethod { get; }

    public string? RequestFile { get; }

    public string Title { get; }

    public string SubTitle { get; }

    /// <summary>
    /// The client's folder and the method's name: one tab per method.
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
