using System.Collections;

namespace Talvono.ViewModels.Types;

/// <summary>
/// A node whose children are items that can be added and removed by setting <see cref="Count"/>:
/// new ones get default values at the end, removed ones go from the end.
/// </summary>
public abstract class CollectionNodeBase : TypeBase
{
    protected CollectionNodeBase(string title, Type valueType, bool isNullable)
        : base(title, valueType, isNullable)
    {
    }

    public int Count
    {
        get => Items.Count;
        set
        {
            var count = Math.Max(0, value);
            while (Items.Count > count) Items.RemoveAt(Items.Count - 1);
            while (Items.Count < count) AddItem(CreateItem(Items.Count, null));
            if (count > 0) IsExpanded = true;
            this.RaisePropertyChanged();
            RaiseValueChanged();
        }
    }

    public override string FormattedValue => "Count = " + Count;

    /// <summary>
    /// Adds a child for each item of items.
    /// </summary>
    protected void AddItems(IEnumerable? items)
    {
        foreach (var item in items ?? Array.Empty<object>())
            AddItem(CreateItem(Items.Count, item));
    }

    /// <summary>
    /// The node of item number index (a new item when value is null).
    /// </summary>
    protected abstract TypeBase CreateItem(int index, object? value);

    protected static string ItemTitle(int index) => "[" + index + "]";
}
