/*
 * Edits one of eleven numeric types through an editor picked by TypeCode, which may hold a wider
 * type than the node's number type. GetValue converts the editor's value back to the number type.
 * CommitEdit tries that conversion after each commit and, on overflow, restores the value the
 * editor held before the edit.
 */
using System.Globalization;
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

/// <summary>
/// Any integer or floating-point value. A number that does not fit the type (300 for a byte) is
/// refused like text is.
/// </summary>
public sealed class NumberNode : ValueNode
{
    private static readonly Type[] _types =
    [
        typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
        typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal),
    ];

    private readonly Type _numberType;

    public NumberNode(string title, Type numberType, object? value, bool isNullable)
        : base(title, isNullable ? typeof(Nullable<>).MakeGenericType(numberType) : numberType, isNullable,
            EditorFor(numberType, isNullable))
    {
        _numberType = numberType;
        Editor.SetValue(value);
    }

    public static bool IsNumber(Type type) => _types.Contains(type);

    public override object? GetValue() => ToNumber(Editor.GetValue());

    public override void CommitEdit()
    {
        // The value from before the commit is read first so it can be put back. For example, a
        // byte node's UInt16 editor commits 300, Convert.ChangeType throws OverflowException, and
        // the editor returns to the earlier value.
        var kept = Editor.GetValue();
        if (!Editor.CommitEdit()) return;
        try
        {
            ToNumber(Editor.GetValue());
        }
        catch (OverflowException)
        {
            Editor.SetValue(kept);
            RaiseValueChanged();
        }
    }

    /// <summary>
    /// Null passes through for nullable nodes. Any other value is converted with the invariant
    /// culture, which throws OverflowException when it is out of range.
    /// </summary>
    private object? ToNumber(object? value) =>
        value is null ? null : Convert.ChangeType(value, _numberType, CultureInfo.InvariantCulture);

    /// <summary>
    /// Some types share a wider editor: sbyte with short, byte with ushort, and a nullable uint
    /// with ulong. The default arm takes decimal.
    /// </summary>
    private static TypeEditorBase EditorFor(Type type, bool isNullable) => Type.GetTypeCode(type) switch
    {
        TypeCode.SByte or TypeCode.Int16 => isNullable ? new NullableInt16EditorViewModel() : new Int16EditorViewModel(),
        TypeCode.Byte or TypeCode.UInt16 => isNullable ? new NullableUInt16EditorViewModel() : new UInt16Editor(),
        TypeCode.Int32 => isNullable ? new NullableIntEditor() : new IntEditorViewModel(),
        TypeCode.UInt32 => isNullable ? new NullableUInt64EditorViewModel() : new UIntEditor(),
        TypeCode.Int64 => isNullable ? new NullableInt64EditorViewModel() : new Int64EditorViewModel(),
        TypeCode.UInt64 => isNullable ? new NullableUInt64EditorViewModel() : new UInt64Editor(),
        TypeCode.Single => isNullable ? new NullableFloat32Editor() : new Float32EditorViewModel(),
        TypeCode.Double => isNullable ? new NullableDoubleEditor() : new DoubleEditor(),
        _ => isNullable ? new NullableDecimalEditor() : new DecimalEditor(),
    };
}
