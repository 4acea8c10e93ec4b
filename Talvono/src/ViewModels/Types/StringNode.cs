/*
 * Wraps a string in a StringEditor that keeps null only when the node is nullable.
 */
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

public sealed class StringNode : ValueNode
{
    public StringNode(string title, string? value, bool isNullable)
        : base(title, typeof(string), isNullable, new StringEditor(isNullable))
    {
        Editor.SetValue(value);
    }
}
