/*
 * Exposes the edited double to the view as EditValue, in a non-nullable editor where a kept null
 * becomes 0.
 */
namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a double.
/// </summary>
public sealed class DoubleEditor : TypeEditor<double>
{
    public DoubleEditor() : base(nameof(EditValue), false)
    {
    }

    public double EditValue
    {
        get => Edited;
        set => Edited = value;
    }
}
