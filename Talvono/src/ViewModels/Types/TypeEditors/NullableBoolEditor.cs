namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a bool that may be null.
/// </summary>
public sealed class NullableBoolEditor : TypeEditor<bool?>
{
    public NullableBoolEditor(bool isNullable = true) : base(nameof(Value), isNullable)
    {
    }

    public bool? Value
    {
        get => Edited;
        set => Edited = value;
    }
}
