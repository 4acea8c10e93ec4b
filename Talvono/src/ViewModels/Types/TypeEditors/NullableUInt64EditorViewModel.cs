namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a ulong that may be null (a uint too: no editor of its own).
/// </summary>
public sealed class NullableUInt64EditorViewModel : TypeEditor<ulong?>
{
    public NullableUInt64EditorViewModel(bool isNullable = true) : base(nameof(TempValue), isNullable)
    {
    }

    public ulong? TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
