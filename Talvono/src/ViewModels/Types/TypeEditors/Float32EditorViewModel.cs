/*
 * Exposes the edited float to the view as Value, in a non-nullable editor where a kept null
 * becomes 0.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a float.
/// </summary>
public sealed class Float32EditorViewModel : TypeEditor<float>
{
    public Float32EditorViewModel() : base(nameof(Value), false)
    {
    }

    public float Value
    {
        get => Edited;
        set => Edited = value;
    }
}
