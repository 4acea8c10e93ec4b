using System.Globalization;
using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A node whose value is edited by an editor that its edit view shows.
/// </summary>
public abstract class ValueNode : TypeBase
{
    protected ValueNode(string title, Type valueType, bool isNullable, TypeEditorBase editor)
        : base(title, valueType, isNullable)
    {
        Editor = editor;
        editor.Committed += RaiseValueChanged;
    }

    public TypeEditorBase Editor { get; }

    public override string FormattedValue => Format(GetValue());

    public override object? GetValue() => Editor.GetValue();

    public override void CommitEdit() => Editor.CommitEdit();

    public override void Reset() => Editor.Reset();

    protected virtual string Format(object? value) =>
        value is null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
}
