/*
 * Shows a call's result as a one-root tree. ShowResponse turns the message into a node (a stream
 * node for a list of responses). For a CallResponse it adds the error, headers, trailers and
 * status as sibling nodes, and for a plain exception it adds that error. It then wraps them all in
 * a ResponseNode with a summary line, and ReadResponse reads the value back from that root.
 */
using System.Collections;
using Avalonia.Controls;
using Grpc.Core;
using Talvono.Grpc.Execution;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Types;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The response as a tree.
/// </summary>
public sealed class TreeResponseEditorViewModel : ResponseEditorViewModelBase
{
    private readonly ObservableCollection<IExplorerItem> _roots = new();

    public TreeResponseEditorViewModel(Type responseType) : base(responseType)
    {
        Items = TypeTree.Source(_roots);
    }

    public HierarchicalTreeDataGridSource<IExplorerItem> Items { get; }

    public ResponseNode? Root { get; private set; }

    protected override void ShowResponse(object? shown, object? message)
    {
        _roots.Clear();
        Root = null;
        // When nothing is shown, the tree stays empty and Root stays null, so ReadResponse then
        // returns null.
        if (shown is null) return;

        var response = message switch
        {
            null => null,
            IList responses => new ResponseStreamNode("Responses", MessageType, responses),
            _ => NodeFactory.Create("Response", message.GetType(), message, false),
        };
        var others = new List<TypeBase>();
        // The summary stays the type name unless shown is a CallResponse or an exception; for an
        // exception it becomes the exception's type name, e.g. "RpcException".
        var summary = TypeName.Of(MessageType);
        switch (shown)
        {
            case CallResponse call:
                if (call.Error is not null) others.Add(new ExceptionNode("Error", call.Error));
                if (call.Headers is not null) others.Add(new MetadataNode("Headers", call.Headers));
                if (call.Trailers is not null) others.Add(new MetadataNode("Trailers", call.Trailers));
                if (call.Status is { } status) others.Add(NodeFactory.Create("Status", typeof(Status), status, false));
                summary = Summary(call);
                break;
            case Exception e:
                others.Add(new ExceptionNode("Error", e));
                summary = e.GetType().Name;
                break;
        }

        Root = new ResponseNode(TypeName.Of(MessageType), MessageType, summary, response, others);
        _roots.Add(Root);
    }

    protected override object? ReadResponse() => Root?.GetValue();

    public override void Dispose()
    {
        Items.Dispose();
        base.Dispose();
    }
}
