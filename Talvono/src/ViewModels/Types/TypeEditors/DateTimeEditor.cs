namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a DateTime as text.
/// </summary>
public sealed class DateTimeEditor : DateTimeEditorBase
{
    public DateTimeEditor() : base(nameof(DateTimeText), false)
    {
    }

    public string DateTimeText
    {
        get => Text;
        set => Text = value;
    }
}
