using System.Collections;
using System.Globalization;
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Grpc.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talvono.Grpc;

/// <summary>
/// The values of calls as JSON and back: messages as protobuf JSON with their default values (bytes as
/// base64, timestamps and durations as text), Metadata as an object of its entries, a DateTime as ISO
/// text, a CancellationToken as whether the call gets one, a list as an array.
/// </summary>
internal static class ProtoJson
{
    private static readonly JsonFormatter Formatter = new(JsonFormatter.Settings.Default.WithFormatDefaultValues(true));

    /// <summary>
    /// Fields the message no longer has (its proto changed since the JSON was written) are skipped.
    /// </summary>
    private static readonly JsonParser Parser = new(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));

    /// <summary>
    /// A token that can be cancelled and never is: it stands for "the call gets a token".
    /// </summary>
    private static readonly CancellationTokenSource WithToken = new();

    /// <summary>
    /// Reads JSON text; dates stay text, as protobuf JSON wants them.
    /// </summary>
    internal static JToken parse(string json)
    {
        using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
        return JToken.ReadFrom(reader);
    }

    internal static JToken toToken(object? value) => value switch
    {
        null => JValue.CreateNull(),
        IMessage message => parse(Formatter.Format(message)),
        Metadata metadata => new JObject(metadata.Select(e =>
            new JProperty(e.Key, e.IsBinary ? Convert.ToBase64String(e.ValueBytes) : e.Value))),
        CancellationToken token => new JValue(token.CanBeCanceled),
        DateTime d => new JValue(d.ToString("o", CultureInfo.InvariantCulture)),
        IEnumerable items and not string => new JArray(items.Cast<object?>().Select(toToken)),
        _ => JToken.FromObject(value),
    };

    /// <summary>
    /// The value of type that token holds; a missing or null token gives <see cref="defaultOf"/>.
    /// </summary>
    internal static object? fromToken(JToken? token, Type type)
    {
        if (token is null || token.Type == JTokenType.Null) return defaultOf(type);
        if (descriptor(type) is { } messageDescriptor)
            return Parser.Parse(token.ToString(Formatting.None), messageDescriptor);
        if (type == typeof(Metadata))
        {
            var metadata = new Metadata();
            foreach (var (key, value) in (JObject)token)
            {
                if (key.EndsWith(Metadata.BinaryHeaderSuffix, StringComparison.OrdinalIgnoreCase))
                    metadata.Add(key, Convert.FromBase64String((string)value!));
                else
                    metadata.Add(key, (string)value!);
            }

            return metadata;
        }

        if (type == typeof(CancellationToken)) return (bool)token ? WithToken.Token : CancellationToken.None;
        if ((Nullable.GetUnderlyingType(type) ?? type) == typeof(DateTime))
            return DateTime.Parse((string)token!, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type)!;
            foreach (var item in (JArray)token) list.Add(fromToken(item, type.GetGenericArguments()[0]));
            return list;
        }

        return token.ToObject(type);
    }

    /// <summary>
    /// What a call gets when the value is not given: a new message, no headers, no deadline, a token.
    /// </summary>
    internal static object? defaultOf(Type type) =>
        type == typeof(CancellationToken) ? WithToken.Token
        : type == typeof(Metadata) ? new Metadata()
        : descriptor(type) is not null || type.IsValueType ? Activator.CreateInstance(type)
        : null;

    /// <summary>
    /// The protobuf descriptor of a generated message type; null for any other type.
    /// </summary>
    private static MessageDescriptor? descriptor(Type type) =>
        typeof(IMessage).IsAssignableFrom(type)
            ? type.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as MessageDescriptor
            : null;
}
