using Talvono.Core;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs.Grpc;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a method of a client, where it is called. While it is open its request is kept in the
/// client's autosave folder (written on each call and by <see cref="AutoSave"/>), so the next start
/// opens it again; closing the tab removes that file.
/// </summary>
public sealed class MethodTabViewModel : TabViewModelBase
{
    // The tabs made and not yet disposed, oldest first.
    private static readonly List<MethodTabViewModel> _live = [];

    // Whether the autosaved file holds this tab's request, so that closing the tab removes it.
    private bool _ownsAutoSave;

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
        AutoSaveFile = Path.Combine(ClientStructure.getAutoSavePath(client.Path),
            node.MethodInfo.Name + Ext.requestFileExt);
        ClientMethod.SubscribeTo(x => x.IsBusy, vm =>
        {
            IsBusy = vm.IsBusy;
            if (vm.IsBusy)
            {
                AutoSave();
            }
        });
        if (requestFile is not null)
        {
            Exec(() => ClientMethod.LoadRequest(requestFile));
            _ownsAutoSave = requestFile == AutoSaveFile;
        }

        lock (_live)
        {
            _live.Add(this);
        }
    }

    public GrpcClientMethodHostViewModel ClientMethod { get; }

    public string? RequestFile { get; }

    /// <summary>
    /// Where the request is kept for the next start.
    /// </summary>
    public string AutoSaveFile { get; }

    public override string Title { get; }

    public override string SubTitle { get; }

    /// <summary>
    /// The client's folder and the method's name: one tab per method.
    /// </summary>
    public override string Id { get; }

    /// <summary>
    /// The tab of the method whose Id is id that is open; null when there is none. A second tab of the
    /// same method lives only until the tab host turns it down, so the oldest one is the one shown.
    /// </summary>
    public static MethodTabViewModel? FindOpen(string id)
    {
        lock (_live)
        {
            return _live.FirstOrDefault(t => t.Id == id);
        }
    }

    /// <summary>
    /// Writes the request as edited to <see cref="AutoSaveFile"/>; a request that does not fit its types
    /// leaves the file as it is.
    /// </summary>
    public void AutoSave()
    {
        Exec(() =>
        {
            if (ClientMethod.SaveRequest(AutoSaveFile))
            {
                _ownsAutoSave = true;
            }
        });
    }

    public override void Dispose()
    {
        lock (_live)
        {
            _live.Remove(this);
        }

        if (_ownsAutoSave)
        {
            Exec(() => File.Delete(AutoSaveFile));
        }

        ClientMethod.Dispose();
        base.Dispose();
    }
}
