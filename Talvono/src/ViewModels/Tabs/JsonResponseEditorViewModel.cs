/*
 * Shows a response as editable JSON text and reads the edited text back as a message. ShowResponse
 * builds Json from what the base class passes in: what is shown and the message inside it. It also
 * notes whether that was a finished call and whether the message is a list. ReadResponse uses
 * those two notes to find the message in the text and to choose the type to read it as.
 */
using System.Collections;
using Grpc.Core;
using Newtonsoft.Json.Linq;
using Talvono.Grpc.Execution;
using Talvono.ViewModels.Types;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The response as JSON: the message as protobuf JSON (an array for the responses of a stream); a
/// finished call as an object with its response, error, headers, trailers, status and elapsed time.
/// </summary>
public sealed class JsonResponseEditorViewModel : ResponseEditorViewModelBase
{
    private string _json = "";
    private bool _isCall;
    private bool _isList;

    public JsonResponseEditorViewModel(Type responseType) : base(responseType)
    {
    }

    public string Json
    {
        get => _json;
        set => RaiseAndSetIfChanged(ref _json, value);
    }

    protected override void ShowResponse(object? shown, object? message)
    {
        _isCall = shown is CallResponse;
        // Only a list that is not itself a protobuf message counts as the responses of a stream.
        _isList = message is IList and not Google.Protobuf.IMessage;
        var messageToken = message is null ? JValue.CreateNull() : ValueJson.ToToken(message, message.GetType());
        Json = shown switch
        {
            null => "",
            CallResponse call => ValueJson.Write(new JObject
            {
                ["response"] = messageToken,
                ["error"] = call.Error is null ? JValue.CreateNull() : call.Error.Status.Detail,
                ["headers"] = ValueJson.ToToken(call.Headers, typeof(Metadata)),
                ["trailers"] = ValueJson.ToToken(call.Trailers, typeof(Metadata)),
                ["status"] = call.Status is { } s ? new JObject { ["code"] = s.StatusCode.ToString(), ["detail"] = s.Detail } : JValue.CreateNull(),
                ["elapsedMs"] = call.Elapsed is { } e ? Math.Round(e.TotalMilliseconds, 3) : JValue.CreateNull(),
            }),
            Exception e => ValueJson.Write(new JObject { ["error"] = e.Message }),
            _ => ValueJson.Write(messageToken),
        };
    }

    protected override object? ReadResponse()
    {
        // Empty text is what ShowResponse writes when nothing is shown, and it reads back as no
        // response.
        if (string.IsNullOrWhiteSpace(Json)) return null;
        var token = ValueJson.Read(Json);
        // For a finished call only the response property is read back; the error, headers,
        // trailers, status and time are there to be seen.
        if (_isCall) token = token["response"];
        // A list reads as a List of the message type; otherwise the type of the message last shown
        // is used, or the method's message type when none was shown.
        var type = _isList ? typeof(List<>).MakeGenericType(MessageType) : ResponseType ?? MessageType;
        return ValueJson.FromToken(token, type);
    }
}
