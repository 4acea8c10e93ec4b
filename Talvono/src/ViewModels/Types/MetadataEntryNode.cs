using Grpc.Core;

namespace Talvono.ViewModels.Types;

/// <summary>
/// One metadata entry: its Key and Value as children. The value of a key ending in -bin is Base64.
/// </summary>
public sealed class MetadataEntryNode : TypeBase
{
    private readonly StringNode _key;
    private readonly StringNode _value;

    public MetadataEntryNode(string title, Metadata.Entry? entry)
        : base(title, typeof(Metadata.Entry), false)
    {
        _key = new StringNode("Key", entry?.Key ?? "", false);
        _value = new StringNode("Value", entry is null ? "" : entry.IsBinary ? Convert.ToBase64String(entry.ValueBytes) : entry.Value, false);
        AddItem(_key);
        AddItem(_value);
    }

    /// <summary>
    /// The entry; null while its key is empty.
    /// </summary>
    public override object? GetValue()
    {
        var key = ((string?)_key.GetValue() ?? "").Trim();
        var value = (string?)_value.GetValue() ?? "";
        if (key.Length == 0) return null;
        return key.EndsWith(Metadata.BinaryHeaderSuffix, StringComparison.OrdinalIgnoreCase)
            ? new Metadata.Entry(key, Convert.FromBase64String(value))
            : new Metadata.Entry(key, value);
    }
}
