/*
 * A string editor that turns null into an empty string when it is not nullable. Given isValid, it
 * refuses rejected text on commit, and the kept value stays as it was.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a string; with isValid, text that it refuses is not kept.
/// </summary>
public sealed class StringEditor : TypeEditor<string>
{
    private readonly Func<string, bool>? _isValid;

    public StringEditor(bool isNullable, Func<string, bool>? isValid = null) : base(nameof(Value), isNullable)
    {
        _isValid = isValid;
        SetValue(isNullable ? null : "");
    }

    public string Value
    {
        get => Edited;
        set => Edited = value;
    }

    protected override void Keep(object? value) => base.Keep(value ?? (IsNullable ? null : ""));

    protected override bool TryKeepEdited()
    {
        // A non-nullable editor commits null text as empty, so isValid sees the empty text. In a
        // nullable editor, null skips isValid.
        if (!IsNullable) Edited ??= "";
        return (Edited is null || _isValid is null || _isValid(Edited)) && base.TryKeepEdited();
    }
}
