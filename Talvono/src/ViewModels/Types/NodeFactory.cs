using System.Collections;
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;

namespace Talvono.ViewModels.Types;

/// <summary>
/// Makes the node of a value by its type.
/// </summary>
public static class NodeFactory
{
    /// <summary>
    /// The request tree of method: one child per parameter, holding values (defaults where null or
    /// missing).
    /// </summary>
    public static MethodInfoNode ForMethod(MethodInfo method, object?[]? values) => new(method, values);

    /// <summary>
    /// The node named title of a value of type; isNullable: the value may be null (a null value that
    /// may not be gets the type's default).
    /// </summary>
    public static TypeBase Create(string title, System.Type type, object? value, bool isNullable)
    {
        var inner = Nullable.GetUnderlyingType(type);
        var t = inner ?? type;
        isNullable |= inner is not null;

        if (t == typeof(string)) return new StringNode(title, (string?)value, isNullable);
        if (t == typeof(bool)) return new BoolNode(title, (bool?)value, isNullable);
        if (NumberNode.IsNumber(t)) return new NumberNode(title, t, value, isNullable);
        if (t.IsEnum) return new EnumNode(title, t, value, isNullable);
        if (t == typeof(ByteString)) return new ByteStringNode(title, (ByteString?)value, isNullable);
        if (t == typeof(byte[])) return new ByteArrayNode(title, (byte[]?)value, isNullable);
        if (t == typeof(Timestamp) || t == typeof(Duration)) return new TimestampNode(title, t, (IMessage?)value, isNullable);
        if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) return new DateTimeNode(title, t, value, isNullable);
        if (t == typeof(Metadata)) return new MetadataNode(title, (Metadata?)value);
        if (t == typeof(CancellationToken)) return new CancellationTokenNode(title, (CancellationToken?)value);
        if (typeof(Exception).IsAssignableFrom(t)) return new ExceptionNode(title, (Exception?)value);
        if (t.IsArray) return new ArrayNode(title, t, (IEnumerable?)value, isNullable);
        if (ValueJson.Descriptor(t) is null && t.IsGenericType)
        {
            var elements = ValueJson.ElementTypes(t);
            if (elements.Length == 2 && typeof(IDictionary).IsAssignableFrom(t) || IsInterfaceOf(t, typeof(IDictionary<,>)))
                return new DictionaryNode(title, t, (IDictionary?)value, isNullable);
            if (elements.Length == 1 && (typeof(IList).IsAssignableFrom(t) || IsInterfaceOf(t, typeof(IList<>), typeof(IEnumerable<>), typeof(IReadOnlyList<>), typeof(ICollection<>))))
                return new ListNode(title, t, (IEnumerable?)value);
        }

        if (SystemNode.IsSystem(t)) return new SystemNode(title, t, value, isNullable);
        return new DefaultNode(title, t, value, isNullable);
    }

    private static bool IsInterfaceOf(System.Type type, params System.Type[] definitions) =>
        type.IsInterface && definitions.Contains(type.GetGenericTypeDefinition());
}
