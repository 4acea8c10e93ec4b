/*
 * Exposes the edited decimal to the view as EditValue, in a non-nullable editor where a kept null
 * becomes 0.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a decimal.
/// </summary>
public sealed class DecimalEditor : TypeEditor<decimal>
{
    public DecimalEditor() : base(nameof(EditValue), false)
    {
    }

    public decimal EditValue
    {
        get => Edited;
        set => Edited = value;
    }
}
