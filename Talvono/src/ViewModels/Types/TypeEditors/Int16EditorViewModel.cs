namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a short (an sbyte too).
/// </summary>
public sealed class Int16EditorViewModel : TypeEditor<short>
{
    public Int16EditorViewModel() : base(nameof(Value), false)
    {
    }

    public short Value
    {
        get => Edited;
        set => Edited = value;
    }
}
