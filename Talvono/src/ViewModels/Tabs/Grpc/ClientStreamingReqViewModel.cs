using System.Reflection;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The request of a call that writes a stream: the method's arguments, and the messages of the stream,
/// edited as a tree or as JSON. While a call is open (<see cref="CanWrite"/>), Write sends the current
/// message and End write completes the stream.
/// </summary>
public sealed class ClientStreamingReqViewModel : UnaryReqViewModel
{
    private ListEditorViewModelBase _clientStreamEditor;
    private bool _isShowingClientStreamTree = true;
    private bool _isPerfTest;
    private bool _canWrite;
    private bool _isWriting;
    private Func<object, Task>? _write;
    private Func<Task>? _endWrite;

    public ClientStreamingReqViewModel(MethodInfo methodInfo, bool isShowingTreeEditor)
        : base(methodInfo, isShowingTreeEditor, null)
    {
        _clientStreamEditor = CreateEditor(true);
        WriteCommand = CreateCommand(Write);
        EndWriteCommand = CreateCommand(EndWrite);
        AddItemCommand = CreateCommand(() => ClientStreamEditor.AddItem());
        RemoveItemCommand = CreateCommand(() => ClientStreamEditor.RemoveItem());
    }

    /// <summary>
    /// The type of the messages of the stream (the first type argument of the call object's type).
    /// </summary>
    public Type ItemType => MethodInfo.ReturnType.GetGenericArguments()[0];

    public ListEditorViewModelBase ClientStreamEditor
    {
        get => _clientStreamEditor;
        private set => RaiseAndSetIfChanged(ref _clientStreamEditor, value);
    }

    /// <summary>
    /// Whether the messages show as a tree; a switch keeps them, and does not happen while the JSON
    /// does not read.
    /// </summary>
    public bool IsShowingClientStreamTree
    {
        get => _isShowingClientStreamTree;
        set
        {
            if (value != _isShowingClientStreamTree)
            {
                var to = CreateEditor(value);
                if (ClientStreamEditor.CopyTo(to))
                {
                    var from = ClientStreamEditor;
                    ClientStreamEditor = to;
                    from.Dispose();
                    _isShowingClientStreamTree = value;
                }
                else
                {
                    to.Dispose();
                }
            }

            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// A performance test sends the messages itself: no hint to start a call.
    /// </summary>
    public bool IsPerfTest
    {
        get => _isPerfTest;
        set
        {
            RaiseAndSetIfChanged(ref _isPerfTest, value);
            this.RaisePropertyChanged(nameof(ShowRunHint));
        }
    }

    /// <summary>
    /// Whether a call is open for writing.
    /// </summary>
    public bool CanWrite
    {
        get => _canWrite;
        private set
        {
            RaiseAndSetIfChanged(ref _canWrite, value);
            this.RaisePropertyChanged(nameof(ShowRunHint));
        }
    }

    public bool ShowRunHint => !IsPerfTest && !CanWrite;

    /// <summary>
    /// Whether a message is being sent.
    /// </summary>
    public bool IsWriting
    {
        get => _isWriting;
        private set => RaiseAndSetIfChanged(ref _isWriting, value);
    }

    public ICommand WriteCommand { get; }

    public ICommand EndWriteCommand { get; }

    public ICommand AddItemCommand { get; }

    public ICommand RemoveItemCommand { get; }

    /// <summary>
    /// Opens writing to a call: write sends a message, endWrite completes the stream.
    /// </summary>
    public void StartWriting(Func<object, Task> write, Func<Task> endWrite)
    {
        (_write, _endWrite) = (write, endWrite);
        CanWrite = true;
    }

    /// <summary>
    /// Closes writing: the call has ended or its stream is complete.
    /// </summary>
    public void EndWriting()
    {
        (_write, _endWrite) = (null, null);
        CanWrite = false;
    }

    /// <summary>
    /// Sends the current message of <see cref="ClientStreamEditor"/> (the selected one, else the last).
    /// </summary>
    public async Task Write()
    {
        if (_write is not { } write) return;
        var (valid, item) = ClientStreamEditor.GetCurrentItem();
        if (!valid)
        {
            Io.Log.Warn("There is no message to write: add one to the stream");
            return;
        }

        IsWriting = true;
        try
        {
            await write(item);
        }
        finally
        {
            IsWriting = false;
        }
    }

    /// <summary>
    /// Completes the stream.
    /// </summary>
    public async Task EndWrite()
    {
        if (_endWrite is not { } endWrite) return;
        EndWriting();
        await endWrite();
    }

    public override void Dispose()
    {
        ClientStreamEditor.Dispose();
        base.Dispose();
    }

    private ListEditorViewModelBase CreateEditor(bool tree) =>
        tree ? new ListTreeEditorViewModel(ItemType) : new ListJsonEditorViewModel(ItemType);
}
