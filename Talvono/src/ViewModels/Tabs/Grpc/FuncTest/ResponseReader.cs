using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// The JSON a rule is tried on while it is edited: the expected response as rules read a run,
/// {"Response": ...} or, for a method with a response stream, {"ResponseStream": [...]}.
/// </summary>
public class ResponseReader
{
    private readonly Func<string> _getResponse;
    private readonly Func<string>? _getResponseStream;

    /// <summary>
    /// getResponse, getResponseStream: the expected response (messages) as JSON, "" for none;
    /// getResponseStream is null for a method without a response stream.
    /// </summary>
    public ResponseReader(Func<string> getResponse, Func<string>? getResponseStream)
    {
        _getResponse = getResponse;
        _getResponseStream = getResponseStream;
    }

    public bool HasResponseStream => _getResponseStream is not null;

    public JObject Read(MatchConditionTarget target) =>
        target == MatchConditionTarget.ResponseStream && _getResponseStream is { } stream
            ? new JObject { ["ResponseStream"] = Parse(stream()) ?? new JArray() }
            : new JObject { ["Response"] = Parse(_getResponse()) ?? JValue.CreateNull() };

    private static JToken? Parse(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }

        using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
        return JToken.ReadFrom(reader);
    }
}
