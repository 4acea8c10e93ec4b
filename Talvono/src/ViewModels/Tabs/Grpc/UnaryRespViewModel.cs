using System.Reflection;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The response of a call, as a tree or as JSON: the message, or the error, with the headers,
/// trailers and status.
/// </summary>
public class UnaryRespViewModel : ViewModelBase
{
    private ResponseEditorViewModelBase _responseEditor;
    private bool _isShowingResponseTreeEditor = true;

    /// <summary>
    /// title: the name shown on the response.
    /// </summary>
    public UnaryRespViewModel(MethodInfo methodInfo, string title = "response")
    {
        MethodInfo = methodInfo;
        Title = title;
        _responseEditor = CreateEditor(true);
    }

    public MethodInfo MethodInfo { get; }

    public string Title { get; }

    /// <summary>
    /// The type of the method's response message (the last type argument of the call object's type).
    /// </summary>
    public Type MessageType => MethodInfo.ReturnType.GetGenericArguments()[^1];

    public ResponseEditorViewModelBase ResponseEditor
    {
        get => _responseEditor;
        private set => RaiseAndSetIfChanged(ref _responseEditor, value);
    }

    /// <summary>
    /// Whether the response shows as a tree; a switch keeps what is shown, and does not happen while
    /// the JSON does not read.
    /// </summary>
    public bool IsShowingResponseTreeEditor
    {
        get => _isShowingResponseTreeEditor;
        set
        {
            if (value != _isShowingResponseTreeEditor)
            {
                var to = CreateEditor(value);
                if (ResponseEditor.CopyTo(to))
                {
                    var from = ResponseEditor;
                    ResponseEditor = to;
                    from.Dispose();
                    _isShowingResponseTreeEditor = value;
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
    /// The response message as edited (see <see cref="ResponseEditorViewModelBase.GetResponse"/>).
    /// </summary>
    public (bool ok, object response) GetResponse() => ResponseEditor.GetResponse();

    /// <summary>
    /// Shows a message, a finished call or an error; null shows nothing.
    /// </summary>
    public void Show(object? response) => ResponseEditor.Show(response);

    /// <summary>
    /// Shows nothing.
    /// </summary>
    public void Init() => ResponseEditor.Init();

    public override void Dispose()
    {
        ResponseEditor.Dispose();
        base.Dispose();
    }

    private ResponseEditorViewModelBase CreateEditor(bool tree) =>
        tree ? new TreeResponseEditorViewModel(MessageType) : new JsonResponseEditorViewModel(MessageType);
}
