using System.ComponentModel;
using System.Globalization;
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

/// <summary>
/// Another value of the framework (TimeSpan, Guid, char ...), edited as text read by the type's own
/// converter; a TimeSpan is picked as a time of day.
/// </summary>
public sealed class SystemNode : ValueNode
{
    private readonly TypeConverter _converter;

    public SystemNode(string title, Type type, object? value, bool isNullable)
        : base(title, isNullable && type.IsValueType ? typeof(Nullable<>).MakeGenericType(type) : type, isNullable,
            EditorFor(type, isNullable))
    {
        _converter = TypeDescriptor.GetConverter(type);
        Editor.SetValue(Editor is StringEditor && value is not null ? _converter.ConvertToInvariantString(value) : value);
    }

    /// <summary>
    /// A value type of the framework, or a type its converter reads from text.
    /// </summary>
    public static bool IsSystem(Type type) =>
        type.Namespace == "System" && (type.IsValueType || TypeDescriptor.GetConverter(type).CanConvertFrom(typeof(string)));

    public override object? GetValue() =>
        Editor.GetValue() is string text ? _converter.ConvertFromInvariantString(text) : Editor.GetValue();

    private static TypeEditorBase EditorFor(Type type, bool isNullable)
    {
        if (type == typeof(TimeSpan)) return new NullableTimeSpanEditor(isNullable);
        var converter = TypeDescriptor.GetConverter(type);
        return new StringEditor(isNullable, text => CanRead(converter, text));
    }

    private static bool CanRead(TypeConverter converter, string text)
    {
        try
        {
            converter.ConvertFromInvariantString(text);
            return true;
        }
        catch (Exception e) when (e is FormatException or NotSupportedException or ArgumentException or OverflowException)
        {
            return false;
        }
    }
}
