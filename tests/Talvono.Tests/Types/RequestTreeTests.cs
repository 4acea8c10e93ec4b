/*
 * Sets every kind of field of a RoundtripAsync request in the tree editor, then copies it to the
 * JSON editor and into a fresh tree. The second test goes the other way, from JSON to tree, and
 * also checks that bad JSON is refused. Edit and Node find nodes by a path of titles.
 * GetParameters gives an array whose slots, as the asserts use them, are: [0] the message, [1] the
 * Metadata, [2] the deadline and [3] the cancellation token.
 */
using Google.Protobuf;
using Grpc.Core;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Types;
using Talvono.ViewModels.Types.TypeEditors;
using static Talvono.Tests.Types.TypesProtos;

namespace Talvono.Tests.Types;

public class RequestTreeTests
{
    [Fact]
    public async Task Every_field_kind_set_in_the_tree_survives_json_and_back()
    {
        var method = await typesMethod("RoundtripAsync");
        var tree = new TreeRequestEditorViewModel(method);
        // The message's fields sit under "request"; "headers" and "deadline" sit beside it at the
        // root.
        var request = Node<DefaultNode>(tree.Root, "request");

        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "hi", "Text");
        Edit<NumberNode>(request, n => ((IntEditorViewModel)n.Editor).Value = -7, "Int32Value");
        Edit<NumberNode>(request, n => ((Int64EditorViewModel)n.Editor).Value = long.MinValue, "Int64Value");
        Edit<NumberNode>(request, n => ((UIntEditor)n.Editor).Value = uint.MaxValue, "Uint32Value");
        Edit<NumberNode>(request, n => ((UInt64Editor)n.Editor).Value = ulong.MaxValue, "Uint64Value");
        // The double editor takes its value through EditValue, unlike the other number editors.
        Edit<NumberNode>(request, n => ((DoubleEditor)n.Editor).EditValue = 1.25, "DoubleValue");
        Edit<NumberNode>(request, n => ((Float32EditorViewModel)n.Editor).Value = 0.1f, "FloatValue");
        Edit<BoolNode>(request, n => ((BoolEditor)n.Editor).TempValue = true, "Flag");
        Node<ByteStringNode>(request, "Data").Base64 = "AQID";
        // The Base64 text is turned into the field's bytes here.
        Node<ByteStringNode>(request, "Data").CreateFromBase64String();
        Edit<EnumNode>(request, n => n.SelectedValue = Enum.Parse(n.ValueType, "Blue"), "Color");
        // Setting Count creates that many element nodes, titled "[0]" and onward.
        Node<ListNode>(request, "Tags").Count = 2;
        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "a", "Tags", "[0]");
        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "b", "Tags", "[1]");
        Node<ListNode>(request, "Numbers").Count = 1;
        Edit<NumberNode>(request, n => ((IntEditorViewModel)n.Editor).Value = 5, "Numbers", "[0]");
        Node<ListNode>(request, "Items").Count = 1;
        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "item", "Items", "[0]", "Name");
        Node<DictionaryNode>(request, "Counts").Count = 1;
        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "k", "Counts", "[0]", "Key");
        Edit<NumberNode>(request, n => ((IntEditorViewModel)n.Editor).Value = 3, "Counts", "[0]", "Value");
        Node<DictionaryNode>(request, "NamedItems").Count = 1;
        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "n", "NamedItems", "[0]", "Key");
        // The map's value is a message, so one more "Value" reaches its field.
        Edit<NumberNode>(request, n => ((IntEditorViewModel)n.Editor).Value = 8, "NamedItems", "[0]", "Value", "Value");
        // Inner starts out null and must be made non-null before its Name node can be edited.
        Node<DefaultNode>(request, "Inner").IsNull = false;
        Edit<StringNode>(request, n => ((StringEditor)n.Editor).Value = "inner", "Inner", "Name");
        // Timestamps and durations are entered as text; the JSON shows them with milliseconds, as
        // "…10:00:00.500Z" and "1.500s".
        Edit<TimestampNode>(request, n => n.Text = "2024-05-01T10:00:00.5Z", "When");
        Edit<TimestampNode>(request, n => n.Text = "1.5s", "Timeout");
        // Optional fields are null until IsNull is cleared; the tuple sets IsNull first, then the
        // value.
        Edit<StringNode>(request, n => (n.Editor.IsNull, ((StringEditor)n.Editor).Value) = (false, "opt"), "OptionalText");
        Edit<NumberNode>(request, n => (n.Editor.IsNull, ((NullableIntEditor)n.Editor).TempValue) = (false, 9), "OptionalInt32");
        Edit<BoolNode>(request, n => (n.Editor.IsNull, ((NullableBoolEditor)n.Editor).Value) = (false, false), "OptionalFlag");
        Edit<NumberNode>(request, n => (n.Editor.IsNull, ((NullableIntEditor)n.Editor).TempValue) = (false, 4), "ChoiceNumber");
        Node<MetadataNode>(tree.Root, "headers").Count = 2;
        Edit<StringNode>(tree.Root, n => ((StringEditor)n.Editor).Value = "x-test", "headers", "[0]", "Key");
        Edit<StringNode>(tree.Root, n => ((StringEditor)n.Editor).Value = "1", "headers", "[0]", "Value");
        // A gRPC metadata key ending in "-bin" is binary, so its value is given as base64.
        Edit<StringNode>(tree.Root, n => ((StringEditor)n.Editor).Value = "x-data-bin", "headers", "[1]", "Key");
        Edit<StringNode>(tree.Root, n => ((StringEditor)n.Editor).Value = "AQI=", "headers", "[1]", "Value");
        Edit<DateTimeNode>(tree.Root, n =>
        {
            var editor = (NullableDateTimeEditor)n.Editor;
            (editor.IsNull, editor.DateTimeText, editor.IsUtc) = (false, "2030-01-02 03:04:05", true);
        }, "deadline");

        // GetParameters creates CtsReq, and slot 3 holds that source's token.
        var (ok, sent) = tree.GetParameters();
        var json = new JsonRequestEditorViewModel(method);
        var copied = tree.CopyTo(json);
        var back = new TreeRequestEditorViewModel(method);
        var loaded = json.CopyTo(back);
        var (okBack, read) = back.GetParameters();

        Assert.True(ok && copied && loaded && okBack);
        Assert.NotNull(tree.CtsReq);
        Assert.Equal(tree.CtsReq!.Token, sent[3]);
        // The protobuf JSON formatter writes 64-bit integers as strings and the enum by its proto
        // name.
        Assert.Equal(
            """{ "text": "hi", "int32Value": -7, "int64Value": "-9223372036854775808", "uint32Value": 4294967295, "uint64Value": "18446744073709551615", "doubleValue": 1.25, "floatValue": 0.1, "flag": true, "data": "AQID", "color": "COLOR_BLUE", "tags": [ "a", "b" ], "numbers": [ 5 ], "items": [ { "name": "item" } ], "counts": { "k": 3 }, "namedItems": { "n": { "value": 8 } }, "inner": { "name": "inner" }, "when": "2024-05-01T10:00:00.500Z", "timeout": "1.500s", "optionalText": "opt", "optionalInt32": 9, "optionalFlag": false, "choiceNumber": 4 }""",
            JsonFormatter.Default.Format((IMessage)sent[0]));
        Assert.Contains("\"x-data-bin\": \"AQI=\"", json.Json);
        // The JSON editor stands for the token as true, meaning a cancelable token.
        Assert.Contains("\"cancellationToken\": true", json.Json);
        Assert.Equal(sent[0], read[0]);
        // Binary and text entries are compared through Entries, so both sides are plain strings.
        Assert.Equal(Entries((Metadata)sent[1]), Entries((Metadata)read[1]));
        Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), read[2]);
        Assert.Equal(DateTimeKind.Utc, ((DateTime)read[2]).Kind);
        Assert.True(((CancellationToken)read[3]).CanBeCanceled);
    }

    [Fact]
    public async Task A_value_changed_in_the_json_shows_in_the_tree_and_bad_json_is_refused()
    {
        var method = await typesMethod("RoundtripAsync");
        var json = new JsonRequestEditorViewModel(method);
        var tree = new TreeRequestEditorViewModel(method);

        // The default empty text is replaced, and cancellationToken false asks for no token.
        json.Json = json.Json.Replace("\"text\": \"\"", "\"text\": \"from json\"").Replace("\"cancellationToken\": true", "\"cancellationToken\": false");
        var copied = json.CopyTo(tree);
        var textNode = Node<StringNode>(tree.Root, "request", "Text");
        var (ok, parameters) = tree.GetParameters();
        // "abc" cannot be an int32, so the JSON no longer reads.
        json.Json = json.Json.Replace("\"int32Value\": 0", "\"int32Value\": \"abc\"");
        var (badOk, _) = json.GetParameters();

        Assert.True(copied && ok);
        Assert.Equal("from json", textNode.FormattedValue);
        // With cancellationToken false, the tree makes no CtsReq and passes
        // CancellationToken.None.
        Assert.Null(tree.CtsReq);
        Assert.Equal(CancellationToken.None, parameters[3]);
        Assert.False(badOk);
        Assert.False(json.CopyTo(tree));
        // The refused copy leaves the tree as it was.
        Assert.Equal("from json", Node<StringNode>(tree.Root, "request", "Text").FormattedValue);
    }

    /// <summary>
    /// Edits the node at path as its edit view does: the editor's value changes, then the edit ends.
    /// </summary>
    private static void Edit<T>(TypeBase root, Action<T> change, params string[] path) where T : TypeBase
    {
        // BeginEdit and EndEdit wrap the change, so the node takes up the editor's value only when
        // the edit ends.
        var node = Node<T>(root, path);
        node.BeginEdit();
        change(node);
        node.EndEdit();
    }

    /// <summary>
    /// Binary values become base64 so that they compare with text ones.
    /// </summary>
    private static (string, string)[] Entries(Metadata metadata) =>
        metadata.Select(e => (e.Key, e.IsBinary ? Convert.ToBase64String(e.ValueBytes) : e.Value)).ToArray();
}
