using Avalonia.Controls;

namespace Talvono.Views.Controls;

/// <summary>
/// Numeric entry without spinner buttons. Value is a decimal, so it holds every integer and
/// floating type the editors bind (up to UInt64.MaxValue); the binding converts to the bound type.
/// </summary>
public class Number : NumericUpDown
{
    static Number()
    {
        ShowButtonSpinnerProperty.OverrideDefaultValue<Number>(false);
    }

    protected override Type StyleKeyOverride => typeof(NumericUpDown);
}
