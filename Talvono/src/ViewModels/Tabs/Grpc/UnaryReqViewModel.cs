using System.Reflection;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The request of a call: the method's arguments, edited as a tree or as JSON.
/// </summary>
public class UnaryReqViewModel : ViewModelBase
{
    private RequestEditorViewModelBase _requestEditor;
    private bool _isShowingRequestTreeEditor;

    /// <summary>
    /// isShowingTreeEditor: the request shows as a tree, else as JSON; methodParameters: the arguments
    /// shown first, null for defaults; title: the name shown on the request.
    /// </summary>
    public UnaryReqViewModel(MethodInfo methodInfo, bool isShowingTreeEditor, object?[]? methodParameters, string title = "request")
    {
        MethodInfo = methodInfo;
        Title = title;
        _isShowingRequestTreeEditor = isShowingTreeEditor;
        _requestEditor = CreateEditor(isShowingTreeEditor);
        if (methodParameters is not null) _requestEditor.Show(methodParameters);
    }

    public MethodInfo MethodInfo { get; }

    public string Title { get; }

    public RequestEditorViewModelBase RequestEditor
    {
        get => _requestEditor;
        private set => RaiseAndSetIfChanged(ref _requestEditor, value);
    }

    /// <summary>
    /// Whether the request shows as a tree; a switch keeps the values, and does not happen while the
    /// JSON does not read.
    /// </summary>
    public bool IsShowingRequestTreeEditor
    {
        get => _isShowingRequestTreeEditor;
        set
        {
            if (value != _isShowingRequestTreeEditor)
            {
                var to = CreateEditor(value);
                if (RequestEditor.CopyTo(to))
                {
                    var from = RequestEditor;
                    RequestEditor = to;
                    from.Dispose();
                    _isShowingRequestTreeEditor = value;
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
    /// The arguments of a call (see <see cref="RequestEditorViewModelBase.GetParameters"/>).
    /// </summary>
    public (bool ok, object[] parameters) GetMethodParameters() => RequestEditor.GetParameters();

    /// <summary>
    /// Shows the default arguments.
    /// </summary>
    public void Init() => RequestEditor.Init();

    /// <summary>
    /// Shows methodParameters; missing or null ones get default values.
    /// </summary>
    public void Init(object?[] methodParameters) => RequestEditor.Show(methodParameters);

    public override void Dispose()
    {
        RequestEditor.Dispose();
        base.Dispose();
    }

    private RequestEditorViewModelBase CreateEditor(bool tree) =>
        tree ? new TreeRequestEditorViewModel(MethodInfo) : new JsonRequestEditorViewModel(MethodInfo);
}
