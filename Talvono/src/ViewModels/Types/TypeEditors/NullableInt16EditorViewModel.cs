namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a short that may be null (an sbyte too).
/// </summary>
public sealed class NullableInt16EditorViewModel : TypeEditor<short?>
{
    public NullableInt16EditorViewModel(bool isNullable = true) : base(nameof(Value), isNullable)
    {
    }

    public short? Value
    {
        get => Edited;
        set => Edited = value;
    }
}
