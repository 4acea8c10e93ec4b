namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a float that may be null.
/// </summary>
public sealed class NullableFloat32Editor : TypeEditor<float?>
{
    public NullableFloat32Editor(bool isNullable = true) : base(nameof(TempValue), isNullable)
    {
    }

    public float? TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
