/*
 * Exposes the edited int to the view as Value, in a non-nullable editor where a kept null becomes
 * 0.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits an int.
/// </summary>
public sealed class IntEditorViewModel : TypeEditor<int>
{
    public IntEditorViewModel() : base(nameof(Value), false)
    {
    }

    public int Value
    {
        get => Edited;
        set => Edited = value;
    }
}
