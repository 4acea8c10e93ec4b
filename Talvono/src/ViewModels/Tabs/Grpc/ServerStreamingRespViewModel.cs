using System.Reflection;
using Talvono.Core.Cs;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The response of a call that reads a stream: the call (headers, trailers, status, error) above,
/// the messages of the stream below, as they arrive.
/// </summary>
public sealed class ServerStreamingRespViewModel : ViewModelBase
{
    private readonly UnaryRespViewModel _call;
    private ListEditorViewModelBase _serverStreamEditor;
    private int _count;

    public ServerStreamingRespViewModel(MethodInfo methodInfo)
    {
        _call = new UnaryRespViewModel(methodInfo);
        _call.WhenAnyValue(c => c.ResponseEditor).Subscribe(_ => this.RaisePropertyChanged(nameof(ResponseEditor)))
            .Then(MarkForCleanup);
        _serverStreamEditor = CreateEditor(true);
    }

    public ResponseEditorViewModelBase ResponseEditor => _call.ResponseEditor;

    public ListEditorViewModelBase ServerStreamEditor
    {
        get => _serverStreamEditor;
        private set => RaiseAndSetIfChanged(ref _serverStreamEditor, value);
    }

    public string SubTitle => _count == 1 ? "1 response" : $"{_count} responses";

    /// <summary>
    /// Whether the call and the messages show as trees; a switch keeps them, and does not happen while
    /// the JSON does not read.
    /// </summary>
    public bool IsShowingResponseTreeEditor
    {
        get => _call.IsShowingResponseTreeEditor;
        set
        {
            _call.IsShowingResponseTreeEditor = value;
            if (_call.IsShowingResponseTreeEditor != (ServerStreamEditor is ListTreeEditorViewModel))
            {
                var to = CreateEditor(_call.IsShowingResponseTreeEditor);
                if (ServerStreamEditor.CopyTo(to))
                {
                    var from = ServerStreamEditor;
                    ServerStreamEditor = to;
                    from.Dispose();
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
    /// Shows the messages of responses as they arrive; an error of the stream is thrown.
    /// </summary>
    public async Task Read(IAsyncEnumerable<object?> responses)
    {
        IsBusy = true;
        try
        {
            await foreach (var response in responses)
            {
                ServerStreamEditor.Add(response);
                _count++;
                this.RaisePropertyChanged(nameof(SubTitle));
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Shows the call: its headers and, once it has ended, its status and trailers, or its error.
    /// </summary>
    public void ShowCall(object call) => _call.Show(call);

    /// <summary>
    /// Shows nothing.
    /// </summary>
    public void Init()
    {
        _call.Init();
        ServerStreamEditor.Show(Array.Empty<object>());
        _count = 0;
        this.RaisePropertyChanged(nameof(SubTitle));
    }

    public override void Dispose()
    {
        _call.Dispose();
        ServerStreamEditor.Dispose();
        base.Dispose();
    }

    private ListEditorViewModelBase CreateEditor(bool tree) =>
        tree ? new ListTreeEditorViewModel(_call.MessageType) : new ListJsonEditorViewModel(_call.MessageType);
}
