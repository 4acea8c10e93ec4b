/*
 * Exposes the edited bool to the view as TempValue, in a non-nullable editor that starts at false.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a bool.
/// </summary>
public sealed class BoolEditor : TypeEditor<bool>
{
    public BoolEditor() : base(nameof(TempValue), false)
    {
    }

    public bool TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
