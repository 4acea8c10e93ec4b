/*
 * Edits a DateTime or DateTimeOffset, wrapped in Nullable when it may be null, in one of four
 * editors picked by type and nullability. Values are formatted with the editors' shared format in
 * the invariant culture.
 */
using System.Globalization;
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A DateTime or DateTimeOffset (a call's deadline is a DateTime that may be null).
/// </summary>
public sealed class DateTimeNode : ValueNode
{
    public DateTimeNode(string title, Type type, object? value, bool isNullable)
        : base(title, isNullable ? typeof(Nullable<>).MakeGenericType(type) : type, isNullable, EditorFor(type, isNullable))
    {
        Editor.SetValue(value);
    }

    protected override string Format(object? value) => value switch
    {
        DateTime { Kind: DateTimeKind.Utc } d => d.ToString(DateTimeEditorBase.Format, CultureInfo.InvariantCulture) + " UTC",
        DateTime d => d.ToString(DateTimeEditorBase.Format, CultureInfo.InvariantCulture),
        DateTimeOffset o => o.ToString(DateTimeEditorBase.Format + " zzz", CultureInfo.InvariantCulture),
        _ => "null",
    };

    private static TypeEditorBase EditorFor(Type type, bool isNullable) => type == typeof(DateTimeOffset)
        ? isNullable ? new NullableDateTimeOffsetEditor() : new DateTimeOffsetEditor()
        : isNullable ? new NullableDateTimeEditor() : new DateTimeEditor();
}
