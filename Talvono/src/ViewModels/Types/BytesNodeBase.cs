/*
 * Holds one byte array, _kept, and edits it through Base64 text or a picked file. CommitEdit reads
 * the file or decodes the text into _kept, then Reset rewrites the Base64 text from _kept, so the
 * text ends up showing what is kept. A failed read or bad text is logged and leaves _kept as it
 * was.
 */
using Talvono.Utils;

namespace Talvono.ViewModels.Types;

/// <summary>
/// Bytes taken from a file or from Base64 text.
/// </summary>
public abstract class BytesNodeBase : TypeBase
{
    private byte[]? _kept;
    private bool _isFile;
    private string _filePath = "";
    private string _base64 = "";

    protected BytesNodeBase(string title, Type valueType, byte[]? value, bool isNullable)
        : base(title, valueType, isNullable)
    {
        // A null value becomes an empty array unless the node may be null.
        _kept = value ?? (isNullable ? null : []);
        OpenFileCommand = CreateCommand(PickFile);
        Reset();
    }

    public bool IsFile
    {
        get => _isFile;
        set => RaiseAndSetIfChanged(ref _isFile, value);
    }

    public string FilePath
    {
        get => _filePath;
        set => RaiseAndSetIfChanged(ref _filePath, value);
    }

    public string Base64
    {
        get => _base64;
        set => RaiseAndSetIfChanged(ref _base64, value);
    }

    public ICommand OpenFileCommand { get; }

    public override string FormattedValue => _kept switch
    {
        null => "null",
        { Length: <= 48 } => Convert.ToBase64String(_kept),
        _ => _kept.Length + " bytes",
    };

    protected byte[]? Bytes => _kept;

    /// <summary>
    /// Keeps the bytes of the Base64 text; text that is no Base64 is refused.
    /// </summary>
    public void CreateFromBase64String()
    {
        IsFile = false;
        CommitEdit();
    }

    public override void CommitEdit()
    {
        try
        {
            _kept = IsFile ? File.ReadAllBytes(FilePath)
                : Base64.Trim().Length == 0 && IsNullable ? null
                : Convert.FromBase64String(Base64.Trim());
        }
        catch (Exception e) when (e is FormatException or IOException or UnauthorizedAccessException or ArgumentException)
        {
            Io.Log.Warn($"{Title}: {e.Message}");
        }

        Reset();
        RaiseValueChanged();
    }

    public override void Reset()
    {
        Base64 = _kept is null ? "" : Convert.ToBase64String(_kept);
    }

    private async Task PickFile()
    {
        var (selected, files) = await DialogUtils.OpenFile("Bytes of " + Title, "All files", ["*"], false);
        if (!selected) return;
        FilePath = files[0];
        IsFile = true;
        CommitEdit();
    }
}
