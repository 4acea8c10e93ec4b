namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a long that may be null.
/// </summary>
public sealed class NullableInt64EditorViewModel : TypeEditor<long?>
{
    public NullableInt64EditorViewModel(bool isNullable = true) : base(nameof(Value), isNullable)
    {
    }

    public long? Value
    {
        get => Edited;
        set => Edited = value;
    }
}
