using Grpc.Core;
using Talvono.Grpc.Execution;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// What a response editor, as a tree or as JSON, shows: a response message, or a finished call
/// (its response or error, headers, trailers, status), or the responses of a stream.
/// </summary>
public abstract class ResponseEditorViewModelBase : ViewModelBase
{
    private object? _shown;

    /// <summary>
    /// responseType: the type of the method's response message.
    /// </summary>
    protected ResponseEditorViewModelBase(Type responseType)
    {
        MessageType = responseType;
    }

    /// <summary>
    /// The type of the method's response message.
    /// </summary>
    public Type MessageType { get; }

    /// <summary>
    /// The type of the response shown; null when none is.
    /// </summary>
    public Type? ResponseType { get; private set; }

    /// <summary>
    /// The response as it is edited: ok is false (and the reason logged) when there is none or it
    /// does not fit its type.
    /// </summary>
    public (bool ok, object response) GetResponse()
    {
        try
        {
            var response = ReadResponse();
            return response is null or Exception ? (false, null!) : (true, response);
        }
        catch (Exception e)
        {
            Io.Log.Error($"The response cannot be read: {e.Message}");
            return (false, null!);
        }
    }

    /// <summary>
    /// Shows response (a message, a finished call, a list of responses, an error); null shows nothing.
    /// </summary>
    public void Show(object? response)
    {
        _shown = response;
        var message = Message(response);
        ResponseType = message?.GetType();
        ShowResponse(response, message);
    }

    /// <summary>
    /// Shows nothing.
    /// </summary>
    public void Init() => Show(null);

    /// <summary>
    /// Shows what this editor holds in other; false (other unchanged) when the edited response does
    /// not fit its type.
    /// </summary>
    public bool CopyTo(ResponseEditorViewModelBase other)
    {
        if (Message(_shown) is null)
        {
            other.Show(_shown);
            return true;
        }

        object? response;
        try
        {
            response = ReadResponse();
        }
        catch (Exception e)
        {
            Io.Log.Error($"The response cannot be read: {e.Message}");
            return false;
        }

        other.Show(_shown switch
        {
            UnaryCallResponse u => u with { Response = response },
            ClientStreamingCallResponse c => c with { Response = response },
            _ => response,
        });
        return true;
    }

    protected abstract void ShowResponse(object? shown, object? message);

    /// <summary>
    /// The response message (or list of responses) as edited; null when none is shown.
    /// </summary>
    protected abstract object? ReadResponse();

    /// <summary>
    /// The response message (or list) of what is shown.
    /// </summary>
    protected static object? Message(object? shown) => shown switch
    {
        UnaryCallResponse u => u.Response,
        ClientStreamingCallResponse c => c.Response,
        CallResponse or Exception => null,
        _ => shown,
    };

    /// <summary>
    /// "OK, 12 ms" for a finished call.
    /// </summary>
    protected static string Summary(CallResponse call)
    {
        var status = call.Status is { } s ? s.StatusCode.ToString() : StatusCode.Unknown.ToString();
        return call.Elapsed is { } elapsed ? $"{status}, {elapsed.TotalMilliseconds:0} ms" : status;
    }
}
