/*
 * Exposes the edited long to the view as Value, in a non-nullable editor where a kept null becomes
 * 0.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a long.
/// </summary>
public sealed class Int64EditorViewModel : TypeEditor<long>
{
    public Int64EditorViewModel() : base(nameof(Value), false)
    {
    }

    public long Value
    {
        get => Edited;
        set => Edited = value;
    }
}
