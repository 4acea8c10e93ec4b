namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a TimeSpan, as a time of day, that may be null.
/// </summary>
public sealed class NullableTimeSpanEditor : TypeEditor<TimeSpan?>
{
    public NullableTimeSpanEditor(bool isNullable = true) : base(nameof(TempValue), isNullable)
    {
    }

    public TimeSpan? TempValue
    {
        get => Edited;
        set => Edited = value;
    }
}
