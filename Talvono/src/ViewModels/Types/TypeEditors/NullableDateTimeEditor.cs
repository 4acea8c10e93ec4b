namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a DateTime that may be null as text (a call's deadline).
/// </summary>
public sealed class NullableDateTimeEditor : DateTimeEditorBase
{
    public NullableDateTimeEditor() : base(nameof(DateTimeText), true)
    {
    }

    public string DateTimeText
    {
        get => Text;
        set => Text = value;
    }
}
