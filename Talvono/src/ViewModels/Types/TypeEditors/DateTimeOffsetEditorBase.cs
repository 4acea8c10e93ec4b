/*
 * Keeps a committed DateTimeOffset and shows it as text in a fixed format with its offset, raising
 * change under the property name the subclass binds.
 */
using System.Globalization;

namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a DateTimeOffset as text, with its offset.
/// </summary>
public abstract class DateTimeOffsetEditorBase : TypeEditorBase
{
    private const string Format = "yyyy-MM-dd HH:mm:ss.FFFFFFF zzz";

    private readonly string _textName;
    private DateTimeOffset _kept = DateTimeOffset.Now;
    private string _text = "";

    protected DateTimeOffsetEditorBase(string textName, bool isNullable) : base(isNullable)
    {
        _textName = textName;
        Reset();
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
        // A DateTime gets the offset its Kind implies; null or any other value becomes the current
        // time.
        _kept = value switch
        {
            DateTimeOffset o => o,
            DateTime d => new DateTimeOffset(d),
            _ => DateTimeOffset.Now,
        };
    }

    protected override bool TryKeepEdited()
    {
        // The invariant culture is tried before the current one, and text without an offset is
        // read as local. Text that fails both leaves the kept value unchanged.
        if (!DateTimeOffset.TryParse(Text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var o) &&
            !DateTimeOffset.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out o))
            return false;
        _kept = o;
        return true;
    }

    protected override void ShowKept()
    {
        Text = _kept.ToString(Format, CultureInfo.InvariantCulture);
    }
}
