namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits an int that may be null.
/// </summary>
public sealed class NullableIntEditor : TypeEditor<int?>
{
    public NullableIntEditor(bool isNullable = true) : base(nameof(TempValue), isNullable)
    {
    }

    public int? TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
