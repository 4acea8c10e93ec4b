using System.Collections.Specialized;
using System.Reactive.Linq;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs.Grpc;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a request saved as a file: the method is called with it, and Save writes it back.
/// </summary>
public sealed class FileReqTabViewModel : TabViewModelBase
{
    private readonly FileReqNode _node;

    /// <summary>
    /// node: a saved request below the node of its method.
    /// </summary>
    public FileReqTabViewModel(FileReqNode node)
    {
        _node = node;
        var method = node.FindParentNode<MethodNode>();
        var client = node.FindParentNode<ClientRootNode>().Client;
        ClientMethod = new GrpcClientMethodHostViewModel(method.MethodInfo, client);
        Exec(() => ClientMethod.LoadRequest(node.FullPath));
        SubTitle = $"{client.Name}: {method.MethodInfo.Name}";
        SaveCommand = CreateCommand(() => { Save(); });
        ClientMethod.SubscribeTo(x => x.IsBusy, vm => IsBusy = vm.IsBusy);
        node.WhenAnyValue(n => n.Title).Skip(1).Subscribe(_ => this.RaisePropertyChanged(nameof(Title)))
            .Then(MarkForCleanup);

        // A request deleted from the tree closes its tab, so that a later save does not bring the file back.
        Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                h => method.Items.CollectionChanged += h, h => method.Items.CollectionChanged -= h)
            .Where(_ => !method.Items.Contains(node) && !File.Exists(node.FullPath))
            .Take(1)
            .Subscribe(_ => GlobalHub.publish(new CloseTabMessage(this)))
            .Then(MarkForCleanup);
    }

    public GrpcClientMethodHostViewModel ClientMethod { get; }

    /// <summary>
    /// The name of the file.
    /// </summary>
    public override string Title => _node.Title;

    public override string SubTitle { get; }

    /// <summary>
    /// The file: one tab per saved request.
    /// </summary>
    public override string Id => _node.FullPath;

    /// <summary>
    /// Writes the request as edited back to its file.
    /// </summary>
    public ICommand SaveCommand { get; }

    /// <summary>
    /// Writes the request as edited to the file; false, with the file as it was, when the request does
    /// not fit its types.
    /// </summary>
    public bool Save()
    {
        if (ClientMethod.SaveRequest(_node.FullPath))
        {
            Io.Log.Info($"Saved {_node.FullPath}");
            return true;
        }

        Io.Log.Error($"The request does not fit its types: {_node.Title} is not saved");
        return false;
    }

    public override void Dispose()
    {
        ClientMethod.Dispose();
        base.Dispose();
    }
}
