namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a decimal that may be null.
/// </summary>
public sealed class NullableDecimalEditor : TypeEditor<decimal?>
{
    public NullableDecimalEditor(bool isNullable = true) : base(nameof(Value), isNullable)
    {
    }

    public decimal? Value
    {
        get => Edited;
        set => Edited = value;
    }
}
