using System.ComponentModel;
using Talvono.ViewModels.Explorer;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A node of a request or response tree: one value of a call's parameters or response, named by
/// Title (a parameter, a field, an index), with its children. A double-click edit of its row calls
/// BeginEdit, then EndEdit (kept) or CancelEdit (thrown away).
/// </summary>
public abstract class TypeBase : NodeBase, IEditableObject
{
    protected TypeBase(string title, Type valueType, bool isNullable)
    {
        Title = title;
        ValueType = valueType;
        IsNullable = isNullable;
        FormattedTypeName = TypeName.Of(valueType);
        SubTitle = FormattedTypeName;
    }

    /// <summary>
    /// The type of the value the node holds.
    /// </summary>
    public Type ValueType { get; }

    public bool IsNullable { get; }

    public string FormattedTypeName { get; }

    public virtual string FormattedValue => "";

    /// <summary>
    /// The child nodes.
    /// </summary>
    public IEnumerable<TypeBase> Nodes => Items.OfType<TypeBase>();

    /// <summary>
    /// The value the node and its children hold; throws when one of them holds none that fits.
    /// </summary>
    public abstract object? GetValue();

    public void BeginEdit()
    {
    }

    public void EndEdit() => CommitEdit();

    public void CancelEdit() => Reset();

    /// <summary>
    /// Keeps the value being edited.
    /// </summary>
    public virtual void CommitEdit()
    {
    }

    /// <summary>
    /// Throws away the value being edited.
    /// </summary>
    public virtual void Reset()
    {
    }

    protected void RaiseValueChanged() => this.RaisePropertyChanged(nameof(FormattedValue));
}
