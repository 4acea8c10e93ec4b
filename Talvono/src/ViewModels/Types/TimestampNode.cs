/*
 * Holds a protobuf Timestamp or Duration as the last committed message and shows it as editable
 * text. CommitEdit parses the text and keeps the result only when parsing succeeds. It then calls
 * Reset, which rewrites the text from the kept message, so text that fails to parse is logged and
 * replaced. GetValue returns a clone, so callers can't change the kept message.
 */
using System.Globalization;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A protobuf Timestamp or Duration, edited as text: as protobuf JSON writes it
/// (2024-05-01T10:00:00Z, 1.5s), or as a date and time or a TimeSpan (taken as UTC). Empty text is null.
/// </summary>
public sealed class TimestampNode : TypeBase
{
    private IMessage? _kept;
    private string _text = "";

    public TimestampNode(string title, System.Type type, IMessage? value, bool isNullable)
        : base(title, type, isNullable)
    {
        // A non-nullable node without a value starts from a new, empty message, which protobuf
        // JSON writes as the epoch or as 0s.
        _kept = value ?? (isNullable ? null : (IMessage)Activator.CreateInstance(type)!);
        Reset();
    }

    /// <summary>
    /// The text shown and edited.
    /// </summary>
    public override string FormattedValue => _kept is null && _text.Length == 0 ? "null" : _text;

    public string Text
    {
        get => _text;
        set
        {
            if (_text == value) return;
            _text = value;
            RaiseValueChanged();
        }
    }

    public override object? GetValue() => _kept switch
    {
        Timestamp t => t.Clone(),
        Duration d => d.Clone(),
        _ => null,
    };

    public override void CommitEdit()
    {
        if (TryParse(Text.Trim(), out var value))
        {
            _kept = value;
        }
        else
        {
            Io.Log.Warn($"{Title}: '{Text}' is no {FormattedTypeName}");
        }

        Reset();
    }

    public override void Reset()
    {
        Text = _kept is null ? "" : JsonFormatter.Default.Format(_kept).Trim('"');
    }

    private bool TryParse(string text, out IMessage? value)
    {
        value = null;
        // Empty text or "null" reads as null. That succeeds only for nullable nodes; otherwise the
        // commit fails and the old value is shown again.
        if (text.Length == 0 || text == "null") return IsNullable;
        try
        {
            // The JSON form of these types is a string, so the text is quoted first: 1.5s becomes
            // "1.5s".
            value = JsonParser.Default.Parse('"' + text + '"', ValueJson.Descriptor(ValueType)!);
            return true;
        }
        catch (InvalidProtocolBufferException)
        {
        }
        catch (FormatException)
        {
        }

        // When the JSON form fails, a Timestamp accepts a date and time read as UTC, and a
        // Duration accepts a TimeSpan such as 01:30:00.
        if (ValueType == typeof(Timestamp) &&
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var d))
        {
            value = Timestamp.FromDateTime(d);
            return true;
        }

        if (ValueType == typeof(Duration) && TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var t))
        {
            value = Duration.FromTimeSpan(t);
            return true;
        }

        return false;
    }
}
