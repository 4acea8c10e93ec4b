/*
 * Holds a bool, or a bool? that may be null, in the matching editor, which starts with the given
 * value.
 */
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

public sealed class BoolNode : ValueNode
{
    public BoolNode(string title, bool? value, bool isNullable)
        : base(title, isNullable ? typeof(bool?) : typeof(bool), isNullable,
            isNullable ? new NullableBoolEditor() : new BoolEditor())
    {
        Editor.SetValue(value);
    }
}
