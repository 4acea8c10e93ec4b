namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a double that may be null.
/// </summary>
public sealed class NullableDoubleEditor : TypeEditor<double?>
{
    public NullableDoubleEditor(bool isNullable = true) : base(nameof(TempValue), isNullable)
    {
    }

    public double? TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
