/*
 * Edits a dictionary as a list of KeyValuePair entry nodes typed by the dictionary's key and value
 * types. GetValue builds a new dictionary from those entries, using Dictionary<,> when the
 * declared type is an interface, and throws when two entries share a key.
 */
using System.Collections;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A dictionary (a protobuf map): one child per entry, with the entry's Key and Value as its children.
/// </summary>
public sealed class DictionaryNode : CollectionNodeBase
{
    private readonly Type _entryType;

    public DictionaryNode(string title, Type dictionaryType, IDictionary? entries, bool isNullable)
        : base(title, dictionaryType, isNullable)
    {
        var types = ValueJson.ElementTypes(dictionaryType);
        _entryType = typeof(KeyValuePair<,>).MakeGenericType(types);
        // Each entry is boxed as a KeyValuePair of the element types, which is the value
        // CreateItem receives.
        AddItems(Entries(entries).Select(e => Activator.CreateInstance(_entryType, e.Key, e.Value)));
    }

    /// <summary>
    /// The entries; two with the same key are refused.
    /// </summary>
    public override object? GetValue()
    {
        var types = _entryType.GetGenericArguments();
        // A declared IDictionary<string, int> cannot be instantiated, so a Dictionary<string, int>
        // is made in its place; a concrete type is made as itself.
        var type = ValueType.IsInterface ? typeof(Dictionary<,>).MakeGenericType(types) : ValueType;
        var dictionary = (IDictionary)Activator.CreateInstance(type)!;
        foreach (var entry in Nodes.Select(n => n.GetValue()))
        {
            var key = _entryType.GetProperty("Key")!.GetValue(entry)!;
            // Checking first turns a repeated key into an error that names the node and the key.
            if (dictionary.Contains(key)) throw new ArgumentException($"{Title}: the key {key} is there twice");
            dictionary.Add(key, _entryType.GetProperty("Value")!.GetValue(entry));
        }

        return dictionary;
    }

    private static IEnumerable<DictionaryEntry> Entries(IDictionary? dictionary)
    {
        if (dictionary is null) yield break;
        foreach (DictionaryEntry entry in dictionary) yield return entry;
    }

    protected override TypeBase CreateItem(int index, object? value)
    {
        var node = NodeFactory.Create(ItemTitle(index), _entryType, value, false);
        node.IsExpanded = true;
        return node;
    }
}
