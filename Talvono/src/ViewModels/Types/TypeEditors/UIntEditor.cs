namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a uint.
/// </summary>
public sealed class UIntEditor : TypeEditor<uint>
{
    public UIntEditor() : base(nameof(Value), false)
    {
    }

    public uint Value
    {
        get => Edited;
        set => Edited = value;
    }
}
