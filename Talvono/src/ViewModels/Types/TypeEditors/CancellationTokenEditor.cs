namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// Whether the call gets a token that can cancel it (null: none).
/// </summary>
public sealed class CancellationTokenEditor : TypeEditorBase
{
    public CancellationTokenEditor() : base(true)
    {
    }

    protected override object? KeptValue => true;

    protected override void Keep(object? value)
    {
    }

    protected override bool TryKeepEdited() => true;

    protected override void ShowKept()
    {
    }
}
