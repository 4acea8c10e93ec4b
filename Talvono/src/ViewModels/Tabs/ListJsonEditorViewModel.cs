/*
 * Keeps a stream's messages as editable JSON array text. Add and RemoveItem parse the current text
 * with Array, change the array and write it back. Text that is not an array makes them throw and
 * leaves it as it is.
 */
using System.Collections;
using Newtonsoft.Json.Linq;
using Talvono.ViewModels.Types;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The messages of a stream as a JSON array of protobuf JSON objects.
/// </summary>
public sealed class ListJsonEditorViewModel : ListEditorViewModelBase
{
    private string _json = "[]";

    public ListJsonEditorViewModel(Type itemType) : base(itemType)
    {
    }

    public string Json
    {
        get => _json;
        set => RaiseAndSetIfChanged(ref _json, value);
    }

    public override void Show(object list)
    {
        Json = ValueJson.Write(ValueJson.ToToken(((IEnumerable)list).Cast<object>().ToList(), ListType));
    }

    public override void AddItem() => Add(null);

    public override void Add(object? item)
    {
        var items = Array();
        // Null becomes a message with default values, built by the type tree and then turned into
        // JSON.
        items.Add(ValueJson.ToToken(item ?? NodeFactory.Create("", ItemType, null, false).GetValue(), ItemType));
        Json = ValueJson.Write(items);
    }

    public override void RemoveItem()
    {
        var items = Array();
        if (items.Count == 0) return;
        // This editor has no selection, so the last message is the one removed.
        items.RemoveAt(items.Count - 1);
        Json = ValueJson.Write(items);
    }

    protected override IEnumerable ReadItems() => (IEnumerable)ValueJson.FromToken(Array(), ListType)!;

    /// <summary>
    /// Empty or blank text counts as an empty array.
    /// </summary>
    private JArray Array() => string.IsNullOrWhiteSpace(Json)
        ? new JArray()
        : ValueJson.Read(Json) as JArray ?? throw new FormatException("The messages are no JSON array");
}
