using Grpc.Core;

namespace Talvono.ViewModels.Types;

/// <summary>
/// gRPC metadata: a call's request headers, or a response's headers or trailers.
/// </summary>
public sealed class MetadataNode : CollectionNodeBase
{
    public MetadataNode(string title, Metadata? metadata)
        : base(title, typeof(Metadata), false)
    {
        AddItems(metadata);
    }

    /// <summary>
    /// The entries with a key; a key or value that gRPC refuses throws.
    /// </summary>
    public override object? GetValue()
    {
        var metadata = new Metadata();
        foreach (var entry in Nodes.Cast<MetadataEntryNode>().Select(e => e.GetValue()).OfType<Metadata.Entry>())
            metadata.Add(entry);
        return metadata;
    }

    protected override TypeBase CreateItem(int index, object? value)
    {
        var node = new MetadataEntryNode(ItemTitle(index), value as Metadata.Entry);
        node.IsExpanded = true;
        return node;
    }
}
