namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a ushort (a byte too).
/// </summary>
public sealed class UInt16Editor : TypeEditor<ushort>
{
    public UInt16Editor() : base(nameof(Value), false)
    {
    }

    public ushort Value
    {
        get => Edited;
        set => Edited = value;
    }
}
