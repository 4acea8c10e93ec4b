namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Edits a DateTimeOffset that may be null as text.
/// </summary>
public sealed class NullableDateTimeOffsetEditor : DateTimeOffsetEditorBase
{
    public NullableDateTimeOffsetEditor() : base(nameof(Value), true)
    {
    }

    public string Value
    {
        get => Text;
        set => Text = value;
    }
}
