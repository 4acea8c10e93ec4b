using System.Collections;
using System.Globalization;
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Grpc.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talvono.ViewModels.Types;

/// <summary>
/// Values of the call's parameters and responses as JSON, and back: protobuf JSON for messages (bytes
/// as base64, timestamps and durations as text), an object of the entries for Metadata, ISO text
/// for dates, true/false for a cancellation token.
/// </summary>
public static class ValueJson
{
    private static readonly JsonFormatter _formatter = new(JsonFormatter.Settings.Default.WithFormatDefaultValues(true));
    private static readonly JsonParser _parser = new(JsonParser.Settings.Default);

    public static string Write(JToken token) => token.ToString(Formatting.Indented);

    /// <summary>
    /// Reads JSON text; dates stay text, as protobuf JSON wants them.
    /// </summary>
    public static JToken Read(string json)
    {
        using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
        var token = JToken.ReadFrom(reader);
        while (reader.Read())
        {
            if (reader.TokenType != JsonToken.Comment)
                throw new JsonReaderException("Text after the end of the JSON value");
        }

        return token;
    }

    public static JToken ToToken(object? value, Type type)
    {
        switch (value)
        {
            case null:
                return JValue.CreateNull();
            case IMessage message:
                return Read(_formatter.Format(message));
            case Metadata metadata:
                var entries = new JObject();
                foreach (var entry in metadata)
                    entries.Add(entry.Key, entry.IsBinary ? Convert.ToBase64String(entry.ValueBytes) : entry.Value);
                return entries;
            case CancellationToken token:
                return new JValue(token.CanBeCanceled);
            case DateTime d:
                return new JValue(d.ToString("o", CultureInfo.InvariantCulture));
            case DateTimeOffset o:
                return new JValue(o.ToString("o", CultureInfo.InvariantCulture));
            case ByteString bytes:
                return new JValue(bytes.ToBase64());
            case byte[] bytes:
                return new JValue(Convert.ToBase64String(bytes));
            case Enum e:
                return new JValue(e.ToString());
            case string or bool or char or Guid or TimeSpan:
                return new JValue(value);
            case IDictionary dictionary:
                var map = new JObject();
                var valueType = ElementTypes(type).LastOrDefault() ?? typeof(object);
                foreach (DictionaryEntry entry in dictionary)
                    map[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)!] = ToToken(entry.Value, valueType);
                return map;
            case IEnumerable items:
                var elementType = ElementTypes(type).FirstOrDefault() ?? typeof(object);
                return new JArray(items.Cast<object?>().Select(i => ToToken(i, i?.GetType() ?? elementType)));
            default:
                return value.GetType().IsPrimitive || value is decimal ? new JValue(value) : JToken.FromObject(value);
        }
    }

    /// <summary>
    /// The value of type held by token; throws when the token does not hold one.
    /// </summary>
    public static object? FromToken(JToken? token, Type type)
    {
        if (token is null || token.Type == JTokenType.Null)
            return Nullable.GetUnderlyingType(type) is null && type.IsValueType ? Activator.CreateInstance(type) : null;

        var valueType = Nullable.GetUnderlyingType(type) ?? type;
        if (Descriptor(valueType) is { } descriptor)
            return _parser.Parse(token.ToString(Formatting.None), descriptor);
        if (valueType == typeof(Metadata))
        {
            var metadata = new Metadata();
            foreach (var entry in (JObject)token)
            {
                var text = (string?)entry.Value ?? "";
                if (entry.Key.EndsWith(Metadata.BinaryHeaderSuffix, StringComparison.OrdinalIgnoreCase))
                    metadata.Add(entry.Key, Convert.FromBase64String(text));
                else
                    metadata.Add(entry.Key, text);
            }

            return metadata;
        }

        if (valueType == typeof(CancellationToken)) return CancellationToken.None;
        if (valueType == typeof(DateTime))
            return DateTime.Parse((string)token!, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        if (valueType == typeof(DateTimeOffset))
            return DateTimeOffset.Parse((string)token!, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        if (valueType == typeof(ByteString)) return ByteString.FromBase64((string)token!);
        if (valueType == typeof(byte[])) return Convert.FromBase64String((string)token!);
        if (valueType != typeof(string) && typeof(IDictionary).IsAssignableFrom(valueType) && token is JObject map)
        {
            var dictionary = (IDictionary)Activator.CreateInstance(valueType)!;
            var types = ElementTypes(valueType);
            foreach (var entry in map)
                dictionary.Add(ToKey(entry.Key, types[0]), FromToken(entry.Value, types[1]));
            return dictionary;
        }

        if (valueType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(valueType) && token is JArray array)
        {
            var elementType = ElementTypes(valueType)[0];
            var items = array.Select(i => FromToken(i, elementType)).ToList();
            if (valueType.IsArray)
            {
                var result = Array.CreateInstance(elementType, items.Count);
                for (var i = 0; i < items.Count; i++) result.SetValue(items[i], i);
                return result;
            }

            var list = (IList)Activator.CreateInstance(valueType.IsInterface ? typeof(List<>).MakeGenericType(elementType) : valueType)!;
            foreach (var item in items) list.Add(item);
            return list;
        }

        return token.ToObject(type);
    }

    /// <summary>
    /// The protobuf descriptor of a generated message type; null for any other type.
    /// </summary>
    public static MessageDescriptor? Descriptor(Type type) =>
        typeof(IMessage).IsAssignableFrom(type)
            ? type.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as MessageDescriptor
            : null;

    /// <summary>
    /// The element type of a list or array, or the key and value types of a dictionary.
    /// </summary>
    public static Type[] ElementTypes(Type type)
    {
        if (type.IsArray) return [type.GetElementType()!];
        var dictionary = type.GetInterfaces().Append(type)
            .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
        if (dictionary is not null) return dictionary.GetGenericArguments();
        var enumerable = type.GetInterfaces().Append(type)
            .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        return enumerable is null ? [] : enumerable.GetGenericArguments();
    }

    private static object ToKey(string key, Type type) =>
        type == typeof(string) ? key
        : type.IsEnum ? Enum.Parse(type, key)
        : type == typeof(bool) ? bool.Parse(key)
        : Convert.ChangeType(key, type, CultureInfo.InvariantCulture);
}
