/*
 * Gives its bytes as a fresh byte[] copy, so later edits do not change an array already handed
 * out.
 */
namespace Talvono.ViewModels.Types;

/// <summary>
/// A byte array.
/// </summary>
public sealed class ByteArrayNode : BytesNodeBase
{
    public ByteArrayNode(string title, byte[]? value, bool isNullable)
        : base(title, typeof(byte[]), value, isNullable)
    {
    }

    public override object? GetValue() => Bytes?.ToArray();
}
