namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a DateTimeOffset as text.
/// </summary>
public sealed class DateTimeOffsetEditor : DateTimeOffsetEditorBase
{
    public DateTimeOffsetEditor() : base(nameof(DateTimeText), false)
    {
    }

    public string DateTimeText
    {
        get => Text;
        set => Text = value;
    }
}
