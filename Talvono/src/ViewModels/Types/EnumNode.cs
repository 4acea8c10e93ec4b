/*
 * Lets the user pick one enum value. SelectedValue tracks the pending choice, CommitEdit keeps it
 * in _kept, and Reset drops the choice back to the kept value. A nullable node lists the string
 * "null" first, and GetValue turns that string into null.
 */
using System.Collections;

namespace Talvono.ViewModels.Types;

/// <summary>
/// An enum value picked from the enum's values (and "null" for one that may be null).
/// </summary>
public sealed class EnumNode : TypeBase
{
    private const string NullValue = "null";

    private object _kept;
    private object _selectedValue;

    public EnumNode(string title, Type enumType, object? value, bool isNullable)
        : base(title, isNullable ? typeof(Nullable<>).MakeGenericType(enumType) : enumType, isNullable)
    {
        var values = Enum.GetValues(enumType).Cast<object>();
        Values = isNullable ? values.Prepend(NullValue).ToArray() : values.ToArray();
        // With no value given, a nullable node starts at "null" and any other at the enum's first
        // listed value.
        _kept = value ?? (isNullable ? NullValue : Values.Cast<object>().First());
        _selectedValue = _kept;
    }

    public IEnumerable Values { get; }

    public object SelectedValue
    {
        get => _selectedValue;
        // Setting null restores the kept value instead of storing null.
        set => RaiseAndSetIfChanged(ref _selectedValue, value ?? _kept);
    }

    public override string FormattedValue => _kept.ToString() ?? "";

    public override object? GetValue() => _kept is NullValue ? null : _kept;

    public override void CommitEdit()
    {
        _kept = SelectedValue;
        RaiseValueChanged();
    }

    public override void Reset()
    {
        SelectedValue = _kept;
    }
}
