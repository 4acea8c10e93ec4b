namespace Talvono.ViewModels.Types.TypeEditors;

/// <summary>
/// The editor a node's edit view shows for one value. The view edits a value of its own that
/// <see cref="CommitEdit"/> keeps and <see cref="Reset"/> throws away; the node reads the kept one.
/// </summary>
public abstract class TypeEditorBase : ViewModelBase
{
    private bool _isNull;
    private bool _keptNull;

    protected TypeEditorBase(bool isNullable)
    {
        IsNullable = isNullable;
    }

    /// <summary>
    /// Whether the value may be null (the view then shows a null box).
    /// </summary>
    public bool IsNullable { get; }

    /// <summary>
    /// The edited value is null; never true for a value that cannot be null.
    /// </summary>
    public bool IsNull
    {
        get => _isNull;
        set => RaiseAndSetIfChanged(ref _isNull, value && IsNullable);
    }

    /// <summary>
    /// Raised after each commit that kept a value.
    /// </summary>
    public event Action? Committed;

    /// <summary>
    /// The kept value, null when null was kept.
    /// </summary>
    public object? GetValue() => _keptNull ? null : KeptValue;

    /// <summary>
    /// Keeps value (null: null for a nullable value, the default one otherwise) and shows it.
    /// </summary>
    public void SetValue(object? value)
    {
        _keptNull = value is null && IsNullable;
        Keep(_keptNull ? null : value);
        Reset();
    }

    /// <summary>
    /// Keeps the edited value. One that cannot be kept (text that is no date) is refused: the kept
    /// value shows again and the result is false.
    /// </summary>
    public bool CommitEdit()
    {
        if (!IsNull && !TryKeepEdited())
        {
            Reset();
            return false;
        }

        _keptNull = IsNull;
        Committed?.Invoke();
        return true;
    }

    /// <summary>
    /// Shows the kept value again.
    /// </summary>
    public void Reset()
    {
        IsNull = _keptNull;
        ShowKept();
    }

    protected abstract object? KeptValue { get; }

    protected abstract void Keep(object? value);

    /// <summary>
    /// Keeps the edited value; may set <see cref="IsNull"/> for an empty nullable one.
    /// </summary>
    protected abstract bool TryKeepEdited();

    protected abstract void ShowKept();
}
