using System.Globalization;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace Talvono.Views.Controls;

/// <summary>
/// Numeric entry without spinner buttons. Value is a decimal, so it holds every integer and
/// floating type the editors bind (up to UInt64.MaxValue); the binding converts to the bound type.
/// Typed text that cannot be part of a number is refused.
/// </summary>
public class Number : NumericUpDown
{
    static Number()
    {
        ShowButtonSpinnerProperty.OverrideDefaultValue<Number>(false);
    }

    public Number()
    {
        // Before the text box inside sees the typed text.
        AddHandler(TextInputEvent, OnTextInput, RoutingStrategies.Tunnel);
    }

    protected override Type StyleKeyOverride => typeof(NumericUpDown);

    /// <summary>
    /// Whether text can be typed into a number: digits, signs, decimal and group separators and an
    /// exponent.
    /// </summary>
    public static bool IsNumberText(string text)
    {
        var format = CultureInfo.CurrentCulture.NumberFormat;
        return text.All(c => char.IsAsciiDigit(c) || "+-.,eE".Contains(c) ||
                             format.NumberDecimalSeparator.Contains(c) || format.NumberGroupSeparator.Contains(c) ||
                             format.NegativeSign.Contains(c));
    }

    private static void OnTextInput(object? sender, TextInputEventArgs e)
    {
        if (e.Text is { } text && !IsNumberText(text))
        {
            e.Handled = true;
        }
    }
}
