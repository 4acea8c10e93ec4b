namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a ulong.
/// </summary>
public sealed class UInt64Editor : TypeEditor<ulong>
{
    public UInt64Editor() : base(nameof(Value), false)
    {
    }

    public ulong Value
    {
        get => Edited;
        set => Edited = value;
    }
}
