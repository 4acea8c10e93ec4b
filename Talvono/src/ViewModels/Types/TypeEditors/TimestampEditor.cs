namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a time of day.
/// </summary>
public sealed class TimestampEditor : TypeEditor<TimeSpan?>
{
    public TimestampEditor(bool isNullable = true) : base(nameof(Value), isNullable)
    {
    }

    public TimeSpan? Value
    {
        get => Edited;
        set => Edited = value;
    }
}
