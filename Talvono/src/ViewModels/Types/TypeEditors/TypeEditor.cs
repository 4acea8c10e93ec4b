/*
 * Holds a kept and an edited value of T. The view binds Edited under the given name, TryKeepEdited
 * copies the edited value to the kept one, and ShowKept copies it back. Nullable value types are
 * converted and defaulted through their underlying type.
 */
using System.Globalization;

namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// An editor whose view binds the edited value as a T, under the property name each view uses.
/// </summary>
public abstract class TypeEditor<T> : TypeEditorBase
{
    private static readonly Type _valueType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
    private readonly string _editedName;
    private T _kept = default!;
    private T _edited = default!;

    protected TypeEditor(string editedName, bool isNullable) : base(isNullable)
    {
        _editedName = editedName;
        // A non-nullable editor of T? starts at the underlying zero rather than null, for example
        // 0 for int?.
        if (default(T) is null && !isNullable && _valueType.IsValueType)
        {
            _kept = (T)Activator.CreateInstance(_valueType)!;
            _edited = _kept;
        }
    }

    protected T Edited
    {
        get => _edited;
        set
        {
            if (EqualityComparer<T>.Default.Equals(_edited, value)) return;
            _edited = value;
            this.RaisePropertyChanged(_editedName);
        }
    }

    protected override object? KeptValue => _kept;

    /// <summary>
    /// Other values are converted to the underlying type: an int 5 kept by a long editor becomes
    /// 5L.
    /// </summary>
    protected override void Keep(object? value) => _kept = value switch
    {
        null when _valueType.IsValueType && !IsNullable => (T)Activator.CreateInstance(_valueType)!,
        null => default!,
        T t => t,
        _ => (T)Convert.ChangeType(value, _valueType, CultureInfo.InvariantCulture),
    };

    protected override bool TryKeepEdited()
    {
        // A null edit commits only when the editor is nullable; it sets IsNull and leaves the kept
        // value unchanged.
        if (_edited is null && IsNullable)
        {
            IsNull = true;
            return true;
        }

        if (_edited is null) return false;
        _kept = _edited;
        return true;
    }

    protected override void ShowKept()
    {
        Edited = _kept;
    }
}
