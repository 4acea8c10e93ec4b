using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Talvono.ViewModels.Explorer;

namespace Talvono.ViewModels.Types;

/// <summary>
/// The rows of a request or response tree view: one column whose cells the view's CellTemplate
/// shows and its CellEditTemplate edits.
/// </summary>
public static class TypeTree
{
    public static HierarchicalTreeDataGridSource<IExplorerItem> Source(IEnumerable<IExplorerItem> roots) =>
        new(roots)
        {
            Columns =
            {
                new HierarchicalExpanderColumn<IExplorerItem>(
                    new TemplateColumn<IExplorerItem>(null, "CellTemplate", "CellEditTemplate", new GridLength(1, GridUnitType.Star)),
                    x => x.Items,
                    null,
                    x => x.IsExpanded),
            },
        };
}
