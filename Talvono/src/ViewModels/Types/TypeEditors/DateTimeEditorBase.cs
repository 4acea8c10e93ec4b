/*
 * Keeps a committed DateTime and shows it as text in a fixed format, raising change under the
 * property name the subclass binds. TryKeepEdited reads the text as UTC or local according to
 * IsUtc. ShowKept sets IsUtc from the kept value's Kind, so the choice survives a round trip.
 */
using System.Globalization;

namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a date and time as text; <see cref="IsUtc"/> tells how the text is read.
/// </summary>
public abstract class DateTimeEditorBase : TypeEditorBase
{
    /// <summary>
    /// The F digits drop trailing zeros of the fraction, so a whole second shows with no fraction.
    /// </summary>
    internal const string Format = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

    private readonly string _textName;
    private DateTime _kept = DateTime.Now;
    private string _text = "";
    private bool _isUtc;

    protected DateTimeEditorBase(string textName, bool isNullable) : base(isNullable)
    {
        _textName = textName;
        Reset();
    }

    public bool IsUtc
    {
        get => _isUtc;
        set => RaiseAndSetIfChanged(ref _isUtc, value);
    }

    protected string Text
    {
        get => _text;
        set
        {
            if (_text == value) return;
            _text = value;
            this.RaisePropertyChanged(_textName);
        }
    }

    protected override object? KeptValue => _kept;

    protected override void Keep(object? value)
    {
        // A DateTimeOffset is turned into local time; null or any other value becomes the current
        // time.
        _kept = value switch
        {
            DateTime d => d,
            DateTimeOffset o => o.LocalDateTime,
            _ => DateTime.Now,
        };
    }

    protected override bool TryKeepEdited()
    {
        var style = IsUtc ? DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal;
        // The invariant culture is tried first and then the current culture, so text in the fixed
        // format and text in the user's own format are both read.
        if (!DateTime.TryParse(Text, CultureInfo.InvariantCulture, style, out var d) &&
            !DateTime.TryParse(Text, CultureInfo.CurrentCulture, style, out d))
            return false;
        // The Kind is forced to match IsUtc so that ShowKept, which derives IsUtc from Kind, shows
        // the same choice again.
        _kept = DateTime.SpecifyKind(d, IsUtc ? DateTimeKind.Utc : DateTimeKind.Local);
        return true;
    }

    protected override void ShowKept()
    {
        IsUtc = _kept.Kind == DateTimeKind.Utc;
        Text = _kept.ToString(Format, CultureInfo.InvariantCulture);
    }
}
