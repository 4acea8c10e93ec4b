using System.Collections;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// What a stream editor, as a tree or as JSON, holds: the messages of a stream, in order.
/// </summary>
public abstract class ListEditorViewModelBase : ViewModelBase
{
    protected ListEditorViewModelBase(Type itemType)
    {
        ItemType = itemType;
        ListType = typeof(List<>).MakeGenericType(itemType);
        AddItemCommand = CreateCommand(AddItem);
        RemoveItemCommand = CreateCommand(RemoveItem);
    }

    public Type ItemType { get; }

    /// <summary>
    /// The type of the list <see cref="GetList"/> gives: List of the message type.
    /// </summary>
    public Type ListType { get; }

    public ICommand AddItemCommand { get; }

    public ICommand RemoveItemCommand { get; }

    /// <summary>
    /// The messages as edited; valid is false (and the reason logged) when they do not fit their type.
    /// </summary>
    public (bool valid, object list) GetList()
    {
        try
        {
            var list = (IList)Activator.CreateInstance(ListType)!;
            foreach (var item in ReadItems()) list.Add(item);
            return (true, list);
        }
        catch (Exception e)
        {
            Io.Log.Error($"The messages cannot be read: {e.Message}");
            return (false, null!);
        }
    }

    /// <summary>
    /// The selected message, or the last one when none is selected; valid is false when there is none
    /// or the messages do not fit their type.
    /// </summary>
    public (bool valid, object item) GetCurrentItem()
    {
        var (valid, list) = GetList();
        if (!valid || list is not IList { Count: > 0 } items) return (false, null!);
        var index = SelectedIndex;
        return (true, items[index >= 0 && index < items.Count ? index : items.Count - 1]!);
    }

    /// <summary>
    /// Shows the messages of list (any IEnumerable).
    /// </summary>
    public abstract void Show(object list);

    /// <summary>
    /// Adds item at the end; null adds a message with default values.
    /// </summary>
    public abstract void Add(object? item);

    /// <summary>
    /// Adds a message with default values at the end.
    /// </summary>
    public abstract void AddItem();

    /// <summary>
    /// Removes the selected message, or the last one when none is selected.
    /// </summary>
    public abstract void RemoveItem();

    /// <summary>
    /// Shows what this editor holds in other; false (other unchanged) when the messages do not fit.
    /// </summary>
    public bool CopyTo(ListEditorViewModelBase other)
    {
        var (valid, list) = GetList();
        if (valid) other.Show(list);
        return valid;
    }

    protected abstract IEnumerable ReadItems();

    /// <summary>
    /// The index of the selected message; -1 when none is selected.
    /// </summary>
    protected virtual int SelectedIndex => -1;
}
