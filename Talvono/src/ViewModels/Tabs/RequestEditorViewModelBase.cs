using System.Reflection;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// What a call's request editor, as a tree or as JSON, holds: the arguments of the call
/// (ServiceClient.findMethods' overload: [request, Metadata, DateTime?, CancellationToken] or
/// [Metadata, DateTime?, CancellationToken]).
/// </summary>
public abstract class RequestEditorViewModelBase : ViewModelBase
{
    /// <summary>
    /// Stands for "the call gets a token" between editors.
    /// </summary>
    private static readonly CancellationTokenSource _withToken = new();

    private CancellationTokenSource? _ctsReq;

    protected RequestEditorViewModelBase(MethodInfo method)
    {
        Method = method;
    }

    public MethodInfo Method { get; }

    /// <summary>
    /// The source of the token of the call made with the last arguments read; null once the request
    /// has ended or when the call has no token.
    /// </summary>
    public CancellationTokenSource? CtsReq
    {
        get => _ctsReq;
        private set => RaiseAndSetIfChanged(ref _ctsReq, value);
    }

    /// <summary>
    /// Why the arguments last read do not fit; null when they do.
    /// </summary>
    public string? ReadError { get; private set; }

    /// <summary>
    /// The arguments of a call; with a token, <see cref="CtsReq"/> is its source (the same one until
    /// the request ends). ok is false (and the reason logged) when the editor holds no arguments that
    /// fit.
    /// </summary>
    public (bool ok, object[] parameters) GetParameters()
    {
        if (!TryRead(out var values, out var withToken)) return (false, []);
        if (!withToken) return (true, SetToken(values, CancellationToken.None));
        if (CtsReq is { IsCancellationRequested: true }) EndRequest();
        CtsReq ??= new CancellationTokenSource();
        return (true, SetToken(values, CtsReq.Token));
    }

    /// <summary>
    /// The request has ended: its token source goes.
    /// </summary>
    public void EndRequest()
    {
        var cts = CtsReq;
        CtsReq = null;
        cts?.Dispose();
    }

    /// <summary>
    /// Shows arguments of the call; missing or null ones get default values.
    /// </summary>
    public abstract void Show(object?[] parameters);

    /// <summary>
    /// Shows the default arguments.
    /// </summary>
    public void Init() => Show([]);

    /// <summary>
    /// Shows what this editor holds in other; false (other unchanged) when this one holds nothing
    /// that fits.
    /// </summary>
    public bool CopyTo(RequestEditorViewModelBase other)
    {
        if (!TryRead(out var values, out var withToken)) return false;
        other.Show(SetToken(values, withToken ? _withToken.Token : CancellationToken.None));
        return true;
    }

    public override void Dispose()
    {
        EndRequest();
        base.Dispose();
    }

    /// <summary>
    /// The arguments, and whether the call gets a token (the token argument itself is ignored).
    /// </summary>
    protected abstract (object?[] values, bool withToken) ReadParameters();

    private bool TryRead(out object?[] values, out bool withToken)
    {
        try
        {
            (values, withToken) = ReadParameters();
            ReadError = null;
            return true;
        }
        catch (Exception e)
        {
            ReadError = $"The request of {Method.Name} cannot be read: {e.Message}";
            Io.Log.Error(ReadError);
            (values, withToken) = ([], false);
            return false;
        }
    }

    private object[] SetToken(object?[] values, CancellationToken token)
    {
        var parameters = Method.GetParameters();
        return values.Select((v, i) => parameters[i].ParameterType == typeof(CancellationToken) ? token : v).ToArray()!;
    }
}
