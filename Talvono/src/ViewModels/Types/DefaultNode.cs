using System.Collections;
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A value made of members, one child node each: a protobuf message (its fields, in declaration
/// order; a field of a oneof, or one that tells whether it is set, may be null) or another class or
/// struct (its public properties that can be set, filled or passed to its constructor).
/// A null value has no children until it is set not null.
/// </summary>
public sealed class DefaultNode : TypeBase
{
    private readonly MessageDescriptor? _descriptor;
    private readonly Dictionary<TypeBase, FieldDescriptor> _fields = new();
    private readonly Dictionary<TypeBase, PropertyInfo> _properties = new();
    private bool _isNull;

    public DefaultNode(string title, Type type, object? value, bool isNullable)
        : base(title, type, isNullable)
    {
        _descriptor = ValueJson.Descriptor(type);
        _isNull = value is null && isNullable;
        if (!_isNull) AddMembers(value ?? New());
    }

    public bool IsNull
    {
        get => _isNull;
        set
        {
            if (value && !IsNullable || value == _isNull)
            {
                this.RaisePropertyChanged();
                return;
            }

            _isNull = value;
            Clear();
            _fields.Clear();
            _properties.Clear();
            if (!value)
            {
                AddMembers(New());
                IsExpanded = true;
            }

            this.RaisePropertyChanged();
            RaiseValueChanged();
        }
    }

    public override string FormattedValue => _isNull ? "null" : "";

    public override object? GetValue()
    {
        if (_isNull) return null;
        return _descriptor is null ? NewFromProperties() : NewMessage();
    }

    private object New() => ValueType.IsValueType || ValueType.GetConstructor(Type.EmptyTypes) is not null
        ? Activator.CreateInstance(ValueType)!
        : throw new InvalidOperationException($"{FormattedTypeName} cannot be made: it has no constructor without parameters");

    private void AddMembers(object value)
    {
        if (_descriptor is not null)
        {
            foreach (var field in _descriptor.Fields.InDeclarationOrder())
                AddField(field, (IMessage)value);
        }
        else
        {
            foreach (var property in Members())
            {
                var child = NodeFactory.Create(property.Name, property.PropertyType, property.GetValue(value),
                    IsNullableMember(property.PropertyType));
                _properties[child] = property;
                AddItem(child);
            }
        }
    }

    private void AddField(FieldDescriptor field, IMessage message)
    {
        var type = ValueType.GetProperty(field.PropertyName)!.PropertyType;
        var isNullable = !field.IsRepeated && field.HasPresence;
        var value = isNullable && !field.Accessor.HasValue(message) ? null : field.Accessor.GetValue(message);
        var child = NodeFactory.Create(field.PropertyName, type, value, isNullable);
        _fields[child] = field;
        AddItem(child);
    }

    private object NewMessage()
    {
        var message = (IMessage)New();
        foreach (var (child, field) in Children(_fields))
        {
            var value = child.GetValue();
            if (field.IsRepeated)
                CopyInto(field.Accessor.GetValue(message), value);
            else if (value is not null)
                field.Accessor.SetValue(message, value);
        }

        return message;
    }

    /// <summary>
    /// The readable public properties that a new value can take: settable ones, collections that
    /// can be filled, and those a constructor takes.
    /// </summary>
    private PropertyInfo[] Members()
    {
        var properties = ValueType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .ToArray();
        var constructor = Constructor(properties);
        return properties.Where(p =>
                p.SetMethod is { IsPublic: true } ||
                IsFillable(p.PropertyType) ||
                constructor?.GetParameters().Any(a => Matches(a, p)) == true)
            .ToArray();
    }

    private object NewFromProperties()
    {
        var children = Children(_properties).ToArray();
        var constructor = Constructor(children.Select(c => c.member).ToArray());
        object value;
        var passed = new HashSet<PropertyInfo>();
        if (constructor is null)
        {
            value = New();
        }
        else
        {
            var arguments = constructor.GetParameters().Select(a =>
            {
                var (child, property) = children.First(c => Matches(a, c.member));
                passed.Add(property);
                return child.GetValue();
            }).ToArray();
            value = constructor.Invoke(arguments);
        }

        foreach (var (child, property) in children.Where(c => !passed.Contains(c.member)))
        {
            if (property.SetMethod is { IsPublic: true })
                property.SetValue(value, child.GetValue());
            else if (IsFillable(property.PropertyType))
                CopyInto(property.GetValue(value), child.GetValue());
        }

        return value;
    }

    /// <summary>
    /// The public constructor with the most parameters, each matching one of properties by name, for a
    /// type whose values cannot otherwise be given all their members.
    /// </summary>
    private ConstructorInfo? Constructor(PropertyInfo[] properties)
    {
        var settable = properties.All(p => p.SetMethod is { IsPublic: true } || IsFillable(p.PropertyType));
        if (settable && (ValueType.IsValueType || ValueType.GetConstructor(Type.EmptyTypes) is not null)) return null;
        return ValueType.GetConstructors()
            .Where(c => c.GetParameters().Length > 0 &&
                        c.GetParameters().All(a => properties.Any(p => Matches(a, p))))
            .MaxBy(c => c.GetParameters().Length);
    }

    private IEnumerable<(TypeBase child, TMember member)> Children<TMember>(Dictionary<TypeBase, TMember> members) =>
        Nodes.Where(members.ContainsKey).Select(c => (c, members[c]));

    /// <summary>
    /// A member that may be null: of a nullable value type, or of a class except for the key and the
    /// value of a dictionary entry.
    /// </summary>
    private bool IsNullableMember(Type type) =>
        Nullable.GetUnderlyingType(type) is not null ||
        !type.IsValueType && !(ValueType.IsGenericType && ValueType.GetGenericTypeDefinition() == typeof(KeyValuePair<,>));

    private static bool Matches(ParameterInfo parameter, PropertyInfo property) =>
        string.Equals(parameter.Name, property.Name, StringComparison.OrdinalIgnoreCase) &&
        property.PropertyType.IsAssignableFrom(parameter.ParameterType);

    private static bool IsFillable(Type type) =>
        type != typeof(string) && (typeof(IList).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type));

    /// <summary>
    /// Adds the items or entries of source to target, a list or dictionary that cannot be replaced.
    /// </summary>
    private static void CopyInto(object? target, object? source)
    {
        switch (target, source)
        {
            case (IDictionary to, IDictionary from):
                foreach (DictionaryEntry entry in from) to.Add(entry.Key, entry.Value);
                break;
            case (IList to, IEnumerable from):
                foreach (var item in from) to.Add(item);
                break;
        }
    }
}
