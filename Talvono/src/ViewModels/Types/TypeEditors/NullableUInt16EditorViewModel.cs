namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a ushort that may be null (a byte too).
/// </summary>
public sealed class NullableUInt16EditorViewModel : TypeEditor<ushort?>
{
    public NullableUInt16EditorViewModel(bool isNullable = true) : base(nameof(TempValue), isNullable)
    {
    }

    public ushort? TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
