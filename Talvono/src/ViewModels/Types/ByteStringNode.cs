/*
 * Keeps a protobuf ByteString as a byte array and makes a new ByteString from it each time the
 * value is read; null stays null.
 */
using Google.Protobuf;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A protobuf bytes field.
/// </summary>
public sealed class ByteStringNode : BytesNodeBase
{
    public ByteStringNode(string title, ByteString? value, bool isNullable)
        : base(title, typeof(ByteString), value?.ToByteArray(), isNullable)
    {
    }

    public override object? GetValue() => Bytes is null ? null : ByteString.CopyFrom(Bytes);
}
